/*
 * Gives short hit feedback. Hit spawns particles and, when a renderer is set, swaps in hitMaterial
 * and enlarges it by scaleFactor for time seconds before restoring both. The hitted flag rejects
 * new hits until the restore.
 */
using UnityEngine;
using System.Collections;

public class HitController : MonoBehaviour
{
	
	/// <summary>
	/// The target renderer.
	/// </summary>
	public Renderer targetRenderer;
	
	/// <summary>
	/// The material to show
	/// </summary>
	public Material hitMaterial;
	
	/// <summary>
	/// The particles prefab.
	/// </summary>
	public Transform particlesPrefab;
	
	private Vector3 defaultScale;
	
	private Material defaultMaterial;
	
	private bool hitted;
	
	private float time = 0.1f;
	
	private float scaleFactor = 1.2f;
	
	// Use this for initialization
	void Start ()
	{	
		if(targetRenderer != null)
		{
			// These cached values are what the highlight restores afterwards.
			defaultMaterial = targetRenderer.material;
			defaultScale = this.targetRenderer.transform.localScale;
		}
		
		hitted = false;
	}
	
	/// <summary>
	/// Hit this instance.
	/// </summary>
	public void Hit()
	{
		// While a highlight runs, further hits are ignored entirely, particles included.
		if(!this.hitted)
		{
			if(particlesPrefab != null)
			{
				UnityEngine.Object.Instantiate( particlesPrefab, transform.position, particlesPrefab.rotation );
			}
			
			if(targetRenderer != null)
			{
				StartCoroutine(HighlightMaterial());
				// hitted is set only when a renderer exists, so without one every hit spawns
				// particles.
				this.hitted = true;
			}
		}
	}
	
	IEnumerator HighlightMaterial()
	{
		if(this.hitMaterial != null)
		{
			targetRenderer.material = this.hitMaterial;
		}
		// For example, a default scale of 1 becomes 1.2 for 0.1 seconds of scaled game time.
		this.targetRenderer.transform.localScale = defaultScale * scaleFactor;
		yield return new WaitForSeconds(this.time);
		
		if(this.hitMaterial != null)
		{
			this.targetRenderer.material = this.defaultMaterial;
		}
		this.targetRenderer.transform.localScale = defaultScale;
		this.hitted = false;	
	}
}
