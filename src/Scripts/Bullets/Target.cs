/*
 * Tracks the energy of a shootable object. Each bullet entering its trigger subtracts its power:
 * above zero this plays hit feedback, and at or below zero it notifies ENERGY_ZERO observers, then
 * explodes or removes the object. A god-mode countdown blocks damage, and Init, called from Start,
 * must run to set energy and god mode.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using obleren;

public class Target : MonoBehaviour {
	
	public float energyMax;
	
	private float currentEnergy;
	
	public ExplosionController explosion;
	
	public HitController hit;
	
	public float slowMotionOnHit;
	
	public float slowMotionOnExplode;
	
	private List<IEventObserver> observersEnergyZero;
	
	public float godModeStart = 0f;

    public bool active = true;
	
	private float currentGodMode;
	private bool init = false;

	// Use this for initialization
	void Start () {
	    this.Init();
	}

	public bool GodModeOn
	{
		get
		{
			// Before Init, a positive godModeStart already counts as god mode, so hits arriving
			// first are ignored; after Init only the countdown decides.
			return (this.currentGodMode > 0 || (godModeStart > 0 && !init));
		}
	}
	
	public void ActiveGodMode(float time)
	{
		this.currentGodMode = time;
	}

	void Update()
	{
		if(this.GodModeOn)
		{
			// The countdown stops once it reaches zero or below, because GodModeOn then turns
			// false.
			this.currentGodMode -= TimeController.Instance.DeltaTime;
		}
	}

	/// <summary>
	/// The Start method can't be used when the Target isn't created at the beginning of the game.
    /// In this case this method must be called.
	/// </summary>
	public void Init()
	{
		this.currentEnergy = this.energyMax;
		this.currentGodMode = this.godModeStart;
		this.init = true;
	}
	
	void OnTriggerEnter(Collider collisionInfo)
	{
        // Inactive or invulnerable targets ignore every trigger.
        if(!this.active || this.GodModeOn)
        {
            return;
        }

		Bullet b = (Bullet) collisionInfo.gameObject.GetComponent(typeof(Bullet));
		if(b != null)
		{	
            currentEnergy -= b.power;

            // For example, with energyMax 3 and power 1, the first two hits flash and the third
            // destroys.
            if(currentEnergy <= 0)
            {
                Destroy();
            }
            else 
            {
                Hit();
            }				
		}
	}


	public void Destroy()
	{
		this.Destroy(true);
	}

	/// <summary>
	/// Observers are told before the explosion or removal, and active is cleared so later bullets
	/// do nothing.
	/// </summary>
	public void Destroy(bool explode)
	{
		currentEnergy = 0;
		
		if(observersEnergyZero != null)
		{
			foreach(IEventObserver o in observersEnergyZero)
			{
				o.OnEvent(obleren.EventType.ENERGY_ZERO, this, null);
			}
		}
		
		if(explode)
		{
			Explode();
		}
		else
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
        this.active = false;
	}
	
	public void Explode()
	{
		if(explosion != null)
		{
			explosion.Explode();
		}
		
		// Slow motion is requested only when configured to a positive value.
		if(slowMotionOnExplode > 0)
		{
			TimeController.Instance.AnimateTime(slowMotionOnExplode, -1, 0);
		}
	}

	private void Hit()
	{
		if(hit != null)
		{
			hit.Hit();
		}
		
		if(slowMotionOnHit > 0)
		{
			TimeController.Instance.AnimateTime(slowMotionOnHit, -1, 0);
		}
	}
	
	public void AttachObserver(obleren.EventType t, IEventObserver o)
	{
		if(observersEnergyZero == null)
		{
			observersEnergyZero = new List<IEventObserver>();
		}

        Debug.Log("Attach target");
		// Only ENERGY_ZERO observers are stored, and an observer already in the list is not added
		// twice.
		if(t == obleren.EventType.ENERGY_ZERO && !observersEnergyZero.Contains(o))
		{
			observersEnergyZero.Add(o);
		}
	}
}
