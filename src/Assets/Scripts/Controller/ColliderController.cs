/*
 * Calls onCollision when a trigger entry comes from an object whose tag equals targetTag; a null
 * or empty targetTag lets every trigger entry through. The callback receives no collider
 * information.
 */
using UnityEngine;

public class ColliderController : MonoBehaviour
{
    public delegate void OnCollisionDelegate();
    public OnCollisionDelegate onCollision;
	public string targetTag = string.Empty;
    
	// Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
	
	void OnTriggerEnter( Collider collisionInfo  )
    {
		if( string.IsNullOrEmpty( targetTag ) || collisionInfo.gameObject.tag.Equals(targetTag) )
        {
            if( onCollision != null)
                onCollision();
        }
    }
}
