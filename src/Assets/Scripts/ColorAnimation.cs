/*
 * Tweens one color property of the renderer's material through an iTween tween named
 * "ColorAnimation". The colour runs from initialColor, or from colorFrom when useCustomColorFrom
 * is set, to colorTo, and repeats according to loopType. Awake caches the Renderer and calls Init,
 * which records initialColor from the material and starts the tween when autostart is set.
 * Stopping tweens back to initialColor over half the duration. Every duration is multiplied by
 * timeScale.
 */
using UnityEngine;
using System.Collections;

public class ColorAnimation : MonoBehaviour {

	public float delay;
	public float startDelay;

	public Color colorFrom;
	public bool useCustomColorFrom;
	public Color colorTo = Color.gray;
	public float time = 1;
	public iTween.NamedValueColor namedColor = iTween.NamedValueColor._TintColor;
	public iTween.LoopType loopType = iTween.LoopType.pingPong;
	
	public iTween.EaseType easeType = iTween.EaseType.easeInBounce;
	public bool autostart = true;
	public Color initialColor;
	public float timeScale = 1;

	protected bool initialized;
	protected bool playingAnimation;
	protected Renderer target;

	// Use this for initialization
	void Awake()
	{
		target = GetComponent<Renderer>();
		Init();
	}
	
	void Start () 
	{		
	}

	public void Init()
	{
		// Makes a second Init call do nothing, so the start color is not read again while the
		// tween is changing it.
		if (initialized)
			return;
		
		UpdateInitialColor();
		
		if (autostart)
		{
			StartAnimation();
		}
		
		initialized = true;
	}

	public void OnMaterialChanged()
	{
		UpdateInitialColor();
	}

	private void UpdateInitialColor()
	{
		Material mat = GetTargetMaterial ();
		string shname = mat.shader.name.Trim();		
		initialColor = mat.GetColor(namedColor.ToString());
	}
	
	public void StartAnimation()
	{
		// playingAnimation prevents a second start while a tween is running; StopAnimation and
		// ForceStopAnimation clear it.
		if (!playingAnimation)
		{
			playingAnimation = true;
			if (startDelay > 0)
			{
				StartCoroutine(StartAnimationCo());
			}
			else
			{
				SetColor(useCustomColorFrom ? colorFrom : initialColor);
				// For example, time 1 with timeScale 2 gives a 2 s leg.
				AnimateColor(colorTo, time*timeScale, loopType, delay);
			}
		}
	}
	
	private IEnumerator StartAnimationCo() 
	{
		// WaitForSeconds runs on scaled time, so a slowed or paused time scale also delays the
		// start.
		yield return new WaitForSeconds(startDelay);		
		SetColor(useCustomColorFrom ? colorFrom : initialColor);
		AnimateColor(colorTo, time*timeScale, loopType, delay);
	}
	
	// stop animation in the default time
	public void StopAnimation()
	{
		StopAnimation(time);
	}
	
	// stop the animation inmediatly, no transition
	public void ForceStopAnimation()
	{
		iTween.StopByName(gameObject, "ColorAnimation");
		playingAnimation = false;
	}
	
	public void StopAnimation(float animTime)
	{
		// set the original color to finish the animation
		playingAnimation = false;
		// Returns to initialColor once, without looping, over half the given time: 0.5 s for time
		// 1 and timeScale 1.
		AnimateColor(initialColor, (animTime/2)*timeScale, iTween.LoopType.none, 0); 
	}
	
	protected virtual void AnimateColor(Color finalColor, float time, iTween.LoopType loop, float delay)
	{
		iTween.ColorTo(gameObject, iTween.Hash(
			"name", "ColorAnimation",
			"color", finalColor, 
			"time", time, 
			"looptype", loop, 
			"namedcolorvalue", namedColor,
			"easetype", easeType,			
			"includechildren", false,		
			"delay", delay
			));
	}
	
	public void PlayOnce()
	{
		// Snaps straight to colorTo, then eases back to initialColor over half of time.
		SetColor(colorTo);
		StopAnimation();		
	}
	
	public void SetInitialColor()
	{
		SetColor(initialColor);
	}

	private void OnCompletePlayOnce()
	{
		StopAnimation();
	}

	public virtual Material GetTargetMaterial()
	{
		return target.material;
	}

	protected virtual void SetColor(Color color)
	{
		target.material.SetColor(namedColor.ToString(), color);
	}

	public void SetEnabled(bool val)
	{
		// Acts only when the state actually changes, so repeated calls do not restart or stop the
		// tween again.
		if (enabled != val)
		{
			enabled = val;

			if (!val)
			{
				StopAnimation();
			}
			else
			{
				StartAnimation();
			}
		}
	}

	public bool IsPlayingAnim()
	{
		return playingAnimation;
	}

	public virtual void ChangeMaterial(Material mat)
	{
		target.material = mat;
	}
}
