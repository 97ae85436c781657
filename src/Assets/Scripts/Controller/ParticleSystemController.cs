/*
 * Each time the object is enabled, it plays its particle system and hands the object back to
 * PoolManager after one system duration.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemController : MonoBehaviour
{
	public ParticleSystem particles;
	
	void OnEnable()
	{
		particles.Play();
		StartCoroutine(ReturnToPoolDelayed(particles.duration));
	}
	
	private IEnumerator ReturnToPoolDelayed( float delay )
	{
		yield return new WaitForSeconds( delay );
		
		PoolManager.ReturnToPoolOrDestroy( gameObject );
	}
}
