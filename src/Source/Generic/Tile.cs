/*
 * Pooled floor tile that lays itself out in screen-relative terms and shows optional parts
 * (bottom, stripes, shadow, top, zocalo) according to its closed state, its pair's parity and its
 * flags. Init runs after the tile is taken from the pool to size, place and style it; Reset,
 * called on return to the pool, stops its iTween and screen animations. Explosions go through the
 * attached ExplosionController, whose completion event, subscribed in Start, returns the tile to
 * the pool or destroys it. Background tiles take materials through the selection animation when
 * present, or directly on the renderer.
 */
using UnityEngine;
using System;
using System.Collections;
using Object = UnityEngine.Object;

public class Tile : MonoBehaviour, Poolable 
{	
	public TilePair parentTilePair;
	public Renderer tileRenderer;
	public ColorAnimation selectionAnim;

	// opcional
	public Transform zocalo;
	public Transform stripes;
	public Transform shadow;
	public Transform bottom;
	public Transform top;
	public Transform body;

	private Vector3 bodyLocalScale = new Vector3(1,1,1);

	public bool isBackground;

	public bool ocultarZocalo;
	public bool mostrarStripes;

	public bool closed;
	public bool isTopTile;

	public Transform tileExplosion;
	public Material floorMaterial1;
	public Material floorMaterial2;

	public GameObject warning;

	public void OnSpawned() 
	{ 
	}

	public void OnPooled()
	{
		Reset ();
	}

	public void Reset()
	{
		// Stops iTween animations on this object so a reused tile does not keep animating from its
		// previous use.
		iTween.Stop(gameObject, true);

		RelativeScreenAnimator resizeAnim = gameObject.GetComponent<RelativeScreenAnimator>();
		if (resizeAnim != null)
		{
			resizeAnim.Stop();
		}
	}

	private bool firstInit = true;
	
	private ExplosionController explosionCtrl;
	
	// Use this for initialization
	void Start () 
	{
		explosionCtrl = gameObject.GetComponent<ExplosionController>();
		if (explosionCtrl!= null)
		{
			explosionCtrl.onExplosionCompletedEvent += OnExplosionCompleted;
		}
	}
	
	public void Init (float leftPos, float topPos, float width, Material mat)
	{
		// The body's authored scale is captured once, so repeated Init calls on a pooled tile
		// start from it instead of shrinking further.
		if (firstInit)
		{
			if (body != null)
			{
				bodyLocalScale = body.localScale;
			}
			firstInit = false;
		}

		RelativeScreenSize screenSize = gameObject.GetComponent<RelativeScreenSize> ();
		screenSize.width = width;

		screenSize.UpdateSize ();

		bool showBottom = (bottom != null && !closed);

		if(body != null)
		{
			if (showBottom)
			{
				// With the bottom shown, the body is shortened by 0.05 on y: (1,1,1) becomes
				// (1,0.95,1).
				body.localScale = bodyLocalScale - new Vector3(0, 1, 0)*0.05f;
			}
			else
			{
				body.localScale = bodyLocalScale;
			}
		}

		// bottom
		if (bottom != null)
		{
			bottom.gameObject.SetActive(!closed);
			bottom.gameObject.GetComponent<RelativeToObjectSize>().UpdateSize();
			bottom.gameObject.GetComponent<RelativeToObjectPosition>().UpdatePosition();
		}

		ShowBottom(showBottom);

		bool showStripes = mostrarStripes;


		// pos
		RelativeScreenPosition screenPos = gameObject.GetComponent<RelativeScreenPosition> ();
		screenPos.left = leftPos;
		screenPos.top = topPos;
		screenPos.UpdatePosition ();
		
		if (isBackground)
		{
			if (selectionAnim != null)
			{
				selectionAnim.ChangeMaterial(mat);
				selectionAnim.OnMaterialChanged();
				selectionAnim.Init();
			}
			else
			{
				tileRenderer.material = mat;
			}
		}
		
		if (stripes != null) 
		{
			stripes.gameObject.SetActive (closed);
		}

		// Runs after ShowBottom(showBottom), so on an open tile the bottom's visibility ends up
		// following mostrarStripes.
		ShowSpikes (showStripes);

		if (shadow != null)
		{
			// Shadows appear only on even pairs, and only on tiles that are neither top tiles nor
			// closed.
			shadow.gameObject.SetActive(parentTilePair.pairId % 2 == 0 && !isTopTile && !closed);
		}
		// top relative
		if(top != null)
		{
			top.gameObject.GetComponent<RelativeToObjectSize>().UpdateSize();
			top.gameObject.GetComponent<RelativeToObjectPosition>().UpdatePosition();
			// Floor material alternates by pair: an even pairId uses floorMaterial1, while an odd
			// or missing pair uses floorMaterial2.
			top.gameObject.GetComponent<Renderer>().sharedMaterial = parentTilePair != null && parentTilePair.pairId%2 == 0? floorMaterial1 : floorMaterial2;
		}

		// zocalo
		if (zocalo != null)
		{ 
			if (ocultarZocalo)
			{
				zocalo.gameObject.SetActive(false);
			}
			else
			{
				zocalo.gameObject.SetActive(true);
				zocalo.gameObject.GetComponent<RelativeToObjectSize>().UpdateSize();
				zocalo.gameObject.GetComponent<RelativeToObjectPosition>().UpdatePosition();
			}
		}
	}
	
	public void ShowSpikes(bool v)
	{
		ShowBottom(v);
	}

	public void ShowStripes(bool v)
	{
		if (stripes != null) 
		{
			stripes.gameObject.SetActive (v);
		}
	}

	public void ShowBottom(bool v)
	{
		// Closed tiles keep the inactive bottom that Init set.
		if(closed)
			return;

		if (bottom != null)
		{
			bottom.gameObject.SetActive(v);
		}
	}
	
	public RelativeScreenAnimator GetRelativeScreenAnimator ()
	{
		return gameObject.GetComponent<RelativeScreenAnimator>();
	}

	public void Select()
	{
		if(selectionAnim != null)
		{
			selectionAnim.SetEnabled (true);
		}
	}

	public void Unselect()
	{
		if(selectionAnim != null)
		{
			selectionAnim.SetEnabled (false);
		}
	}

	public void SetMaterial(Material m, bool playAnim)
	{
		// Non-background tiles ignore material changes.
		if (!isBackground) return;

		if (selectionAnim != null)
		{
			selectionAnim.ChangeMaterial(m);
			selectionAnim.OnMaterialChanged();

			// With playAnim the color change plays once; otherwise the animation is set to its
			// initial color.
			if (playAnim)
			{
				selectionAnim.PlayOnce();
			}
			else
			{
				selectionAnim.SetInitialColor();
			}
		}
		else
		{
			tileRenderer.material = m;
		}
	}

	public void SetSharedMaterial(Material material)
	{
		tileRenderer.sharedMaterial = material;
	}

	public void PlayColorAnim()
	{
		if (selectionAnim != null)
		{
			// Slowed to 0.2 while playing; StopColorAnim restores it to 1.
			selectionAnim.timeScale = 0.2f;
			selectionAnim.StartAnimation();
		}
	}

	public void StopColorAnim()
	{
		if (selectionAnim != null)
		{
			selectionAnim.timeScale = 1f;
			selectionAnim.StopAnimation();
		}
	}

	public float GetTileWorldWidth()
	{
		if (tileRenderer == null)
		{
			return 0f;
		}

		// World width comes from the x extent of the renderer's bounds; 0 without a renderer.
		return  tileRenderer.bounds.max.x - tileRenderer.bounds.min.x;
	}

	public void Explode(int pos)
	{
		// Each tile waits a random 0 to 1 second, which staggers explosions across tiles.
		float exploDelay = UnityEngine.Random.value*1f;
		StartCoroutine(ExplodeCo(exploDelay, pos));
	}
	
	public void ExplodeDelayed(int pos, float delay)
	{
		StartCoroutine(ExplodeCo(delay, pos));
	}

	public void ExplodeNow(int pos)
	{
		if (tileExplosion != null)
		{
			// A tile-specific explosion prefab, when set, replaces the controller's.
			explosionCtrl.explosionPrefab = tileExplosion;
		}
		explosionCtrl.Explode(pos);
	}

	public IEnumerator ExplodeCo(float delay, int pos)
	{
		// WaitForSeconds runs on scaled game time.
		yield return new WaitForSeconds(delay);
		
		if (explosionCtrl != null)
		{
			ExplodeNow(pos);
		}
	}

	private bool warningVisible = false;
	public void ShowWarning()
	{
		// The flag skips redundant SetActive calls when the warning is already in the requested
		// state.
		if (warning != null && !warningVisible)
		{
			warningVisible = true;
			warning.SetActive(true);
		}
	}

	public void HideWarning()
	{
		if (warning != null && warningVisible)
		{
			warningVisible = false;
			warning.SetActive(false);
		}
	}

	private void OnExplosionCompleted()
	{
		// Called by the explosion controller's completion event, subscribed in Start.
		PoolManager.ReturnToPoolOrDestroy(gameObject);
	}
}
