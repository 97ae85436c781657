/*
 * Advances the particle system by unscaled delta time whenever Time.timeScale is below 0.01, so it
 * keeps animating while game time is nearly stopped.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
	
	private ParticleSystem particles;
	
	void Awake()
	{
		particles = GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if(Time.timeScale < 0.01f)
		{
			particles.Simulate( Time.unscaledDeltaTime, true, false );			
		}
	}
	
}
