/*
 * Fades a TextMeshPro text's alpha with an iTween value tween named "FadeText", whose update
 * callback writes each value into the text color. Awake records the starting alpha as the level
 * FadeIn returns to. FadeOut waits fadeOutDelay seconds and then fades from the current alpha to
 * 0. A fade-out requested with enqueue during a fade-in starts once the fade-in completes.
 */
using UnityEngine;
using TMPro;

public class FadeTextScript : MonoBehaviour {

	public TextMeshPro target;
	public float fadeInTime = 0.2f;
	public float fadeOutTime = 0.5f;
	public float fadeOutDelay = 3;
	public iTween.EaseType easeType = iTween.EaseType.linear;

	private bool playingFadeIn;
	private bool playingFadeOut;
	private bool waitingForFadeOut;
	public bool ignoreTimescale;

	private float defaultAlpha = 1f;

	// Use this for initialization
	void Awake () 
	{
		target = GetComponent<TextMeshPro>();
		// With the default 1 replaced here, FadeIn brings the text back to the alpha it had when
		// it loaded, rather than to full opacity.
		defaultAlpha = target.color.a;
	}
	
	public void FadeIn()
	{
		// Cancels any fade in progress and drops a queued fade-out before restarting from 0.
		Stop();

		SetAlpha(0);
		playingFadeIn = true;
		iTween.ValueTo(gameObject, iTween.Hash("name", "FadeText", 
		                                       "from", 0f, "to", defaultAlpha, 
		                                       "time", fadeInTime, 
		                                       "easetype", easeType, 
		                                       "onupdate", "OnUpdateAlpha", 
		                                       "onupdatetarget", gameObject, 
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
	
	public void SetAlpha(float val)
	{
		Color c = target.color;
		target.color = new Color(c.r, c.g, c.b, val);
	}
	
	public void FadeOut(bool enqueue = false)
	{
		if (enqueue && playingFadeIn)
		{
			waitingForFadeOut = true;
			return;
		}

		playingFadeOut = true;
		// Starts from whatever alpha the text has now, so it can take over part way through. With
		// the defaults it waits 3 s and then fades over 0.5 s.
		iTween.ValueTo(gameObject, iTween.Hash("name", "FadeText", "from", target.color.a, "to", 0f, "time", fadeOutTime, "delay", fadeOutDelay, 
		                                       "easetype", easeType, 
		                                       "onupdate", "OnUpdateAlpha", 
		                                       "onupdatetarget", gameObject, 
		                                       "oncomplete", "OnCompleteFadeOut", 
		                                       "oncompletetarget", gameObject, 
		                                       "ignoretimescale", ignoreTimescale));
		
	}
	
	private void OnCompleteFadeOut()
	{
		playingFadeOut = false;
	}
	
	private void OnUpdateAlpha(float alpha)
	{
		SetAlpha(alpha);
	}

	public void Stop()
	{
		waitingForFadeOut = false;
		playingFadeIn = false;

		// The tween was started on this gameObject, which is the same object as target's, because
		// Awake takes target from this object.
		iTween.StopByName(target.gameObject, "FadeText");
	}
	
	public void Hide()
	{
		Stop();
		SetAlpha(0);
	}	
}
