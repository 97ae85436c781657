/*
 * Fades the alpha of one named color on the target's material with iTween FadeTo. FadeIn records
 * the current alpha, drops it to 0 and fades back up to it. FadeOut fades to 0 and raises
 * OnFadeOutCompleted when done. A fade-out requested with enqueue during a fade-in waits until
 * OnCompleteFadeIn.
 */
using UnityEngine;

public class FadeInOutScript : MonoBehaviour {

	public float fadeInTime;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public bool fadeInOnStart = true;
	public float fadeOutFrom = -1;

	public GameObject target;
	public float time = 1;
	public iTween.NamedValueColor namedColor = iTween.NamedValueColor._TintColor;

	private bool playingFadeIn;
	private bool waitingForFadeOut;
	public bool ignoreTimescale;

	public delegate void FadeInOutHandler();
	public event FadeInOutHandler OnFadeOutCompleted;

	private Renderer _targetRenderer;
	/// <summary>
	/// Looked up on first use and cached, so target must already be set. Start defaults target to
	/// this object.
	/// </summary>
	private Renderer TargetRenderer
	{
		get
		{
			if (_targetRenderer == null)
			{
				_targetRenderer = target.GetComponent<Renderer>();
			}
			return _targetRenderer;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		if (target == null)
			target = gameObject;
		
		if (fadeInOnStart)
		{
			FadeIn();
		}
	}

	public void FadeIn()
	{
		if (playingFadeIn)
			return;

		Color c = TargetRenderer.material.GetColor(namedColor.ToString());
		float alpha = c.a;
		SetAlpha(0);		
		// The fallback is written into fadeInTime, so once time has been copied there, later
		// changes to time do not affect fade-ins.
		if (fadeInTime <= 0)
			fadeInTime = time;
		playingFadeIn = true;
		iTween.FadeTo(target, iTween.Hash("alpha", alpha, "time", fadeInTime, 
		                                  "namedcolorvalue", namedColor, 
		                                  "oncomplete", "OnCompleteFadeIn", 
		                                  "oncompletetarget", gameObject, 
		                                  "ignoretimescale", ignoreTimescale));
	}
	
	private void OnCompleteFadeIn()
	{
		playingFadeIn = false;
		if (waitingForFadeOut)
		{
			FadeOut();
		}
	}

	public void SetTint(Color colorTint)
	{
		Color c = TargetRenderer.material.GetColor(namedColor.ToString());
		TargetRenderer.material.SetColor(namedColor.ToString(), new Color(colorTint.r, colorTint.g, colorTint.b, c.a));
	}
	
	public void SetAlpha(float val)
	{
		Color c = TargetRenderer.material.GetColor(namedColor.ToString());
		TargetRenderer.material.SetColor(namedColor.ToString(), new Color(c.r, c.g, c.b, val));
	}

	public void FadeOut(float time)
	{
		// Overwrites time, so this duration also applies to every later fade-out.
		this.time = time;
		FadeOut(false);
	}
	
	public void FadeOut(bool enqueue = false)
	{
		if (enqueue && playingFadeIn)
		{
			waitingForFadeOut = true;
			return;
		}
		
		// The default of −1 keeps the current alpha. Zero or more snaps to that alpha before
		// fading from it.
		if (fadeOutFrom >= 0)
		{
			SetAlpha(fadeOutFrom);
		}
		
		iTween.FadeTo(target, iTween.Hash("alpha", 0f, "time", time, "namedcolorvalue", namedColor, "easetype", easeType, 
		                                  "oncompletetarget", gameObject, "oncomplete", "OnFadeOutCompletedHandler", 
		                                  "ignoretimescale", ignoreTimescale));
	}
	
	private void OnFadeOutCompletedHandler()
	{
		if (OnFadeOutCompleted != null)
			OnFadeOutCompleted();
	}

	public void Stop()
	{
		waitingForFadeOut = false;
		playingFadeIn = false;
		// iTween.Stop halts every tween on target, not only the fades started here.
		iTween.Stop(target);
	}
}
