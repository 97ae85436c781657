/*
 * A projectile that counts its remaining life down with TimeController time and destroys itself
 * when that runs out or when it enters a trigger. Start records the spawn rotation and calls
 * Reset, which refills the life, turns any attached particle system toward the bullet's direction
 * and decides whether the bullet can expire at all. Hits can be limited to one tag, and each
 * accepted hit spawns the explosion prefab at the bullet.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public Vector3 direction = new Vector3 (1, 0, 0);
	public float life = 2;
	
	public Transform bonus_prefab;
	public Transform explosion_prefab;
	public Transform hit_prefab;
	
	public Quaternion initialRotation = Quaternion.identity;
	private float currentLife = 0;
	public bool faceToCamera = false;
	public bool destroyed = false;
	private bool indestructible = false;
	public float power = 1;
	public bool destroyOnCollision = true;
	public string targetTag = string.Empty;
	public bool destroyEnemyBullets = false;
	public bool playerBullet = false;
	
	public ParticleSystem particleSystem;
	
	// Use this for initialization
	public virtual void Start ()
	{
		this.initialRotation = transform.rotation;
		Reset ();
	}
	
	public void SetDirection (Vector3 dir)
	{
		direction = dir;
		StraightMov sMov = this.gameObject.GetComponent<StraightMov> ();
		if (sMov != null) {
			sMov.direction = dir;
		}
	}
	
	public virtual void Reset ()
	{
		this.currentLife = life;
		this.destroyed = false;
		if (this.particleSystem != null) {
			float bulletAngle = Utils.CalculateAngle (new Vector3 (0, 0, 1), direction);
			Utils.RotateParticleSystem (this.particleSystem, bulletAngle);
		}
		// A life of zero or less makes the bullet indestructible, so Update never counts it down
		// and trigger hits never destroy it.
		this.indestructible = this.life <= 0;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (!indestructible && !destroyed) {
			// With life 2 and a delta of 0.016, the bullet is destroyed after 125 frames.
			this.currentLife -= TimeController.Instance.DeltaTime;
			if (this.currentLife <= 0) {
				DestroyBullet (0);
			}
		}
	}
	
	
	void OnTriggerEnter (Collider collisionInfo)
	{
		if(!string.IsNullOrEmpty(this.targetTag) && !collisionInfo.gameObject.tag.Equals(this.targetTag)){
			return;
		}
		if (explosion_prefab != null) {
			// OnHit effect
			Instantiate (explosion_prefab, transform.position, explosion_prefab.transform.localRotation);
		}
		if (!indestructible) {
			DestroyBullet (0);
		}
	}
	
	public void DestroyBullet (float delay)
	{
		Destroy (this.gameObject, delay);
	}
	
	public Transform GetBonus ()
	{
		return this.bonus_prefab;
	}
	
	
	public Transform GetExplosion ()
	{
		return this.explosion_prefab;
	}
	
	public Transform GetHitExplosion ()
	{
		return this.hit_prefab;
	}
}
