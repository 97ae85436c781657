/*
 * Raises onCollisionEvent when a collider tagged "MenuBullet" enters this trigger; other tags are
 * ignored.
 */
using UnityEngine;

public class MenuTargetCollider : MonoBehaviour {
    public delegate void CollisionHandler();
    public event CollisionHandler onCollisionEvent;
    
    void OnTriggerEnter(Collider collisionInfo)
    {
        if (collisionInfo.tag != "MenuBullet") return;
        
        if (onCollisionEvent != null) onCollisionEvent();
    }
}
