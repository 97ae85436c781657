/*
 * Animates a TextMeshPro label with iTween value tweens. The scale-in grows either the font size
 * or the transform from zero, then fades alpha from maxAlpha to minAlpha over the last fadeTime
 * seconds. The other animation ping-pongs alpha without end. Awake caches the starting font size,
 * colour and local scale, and the tween callbacks write values relative to those cached values, so
 * Awake must run before any animation starts. Start launches one of the two animations when
 * autostart is set.
 */
using UnityEngine;
using System;
using TMPro;

public class TextMeshAnimator : MonoBehaviour
{

	public float minAlpha;
	public float time = 0.5f;
	public float fadeTime = 0.15f;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public iTween.EaseType fadeEaseType = iTween.EaseType.linear;
	public float maxAlpha = 1;

	public bool scaleFontSize = true;
	public float scaleTo = 1f;

	public TextAnimationType type;
	[NonSerialized] public TextMeshPro text;
	public float fontSize;
	public Color fontColor;
	public bool autostart;


	private Vector3 defaultLocalScale = Vector3.one;

	void Awake()
	{
        text = GetComponent<TextMeshPro>();
		
		fontSize = text.fontSize;
		fontColor = text.color;
		
		defaultLocalScale = transform.localScale;
	}

	// Use this for initialization
	void Start () 
	{
		if(autostart)
		{
			if(type == TextAnimationType.SCALE_IN)
			{
				ScaleIn();
			}
			else if(type == TextAnimationType.FADE_PINGPONG)
			{
				FadeInOut();
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Sets the string first, then runs the same scale-in as the delay-only overload.
	/// </summary>
	public void ScaleIn(string txt, float delay = 0)
	{
		text.text = txt;
		ScaleIn(delay);
	}

	public void ScaleIn( float delay = 0)
	{
        // Stops every iTween on this object first, so a repeated call restarts the scale and fade
        // instead of stacking tweens on the same properties.
        iTween.Stop(this.gameObject);

        if(scaleFontSize)
        {
		    ScaleFontSize(delay);
        }
		else
        {
		    ScaleTransform(delay);
        }

        // Alpha is reset to fully opaque before the fade is scheduled.
        OnUpdateTextAlpha(1f);

        // The fade delay is delay + (time - fadeTime), so the fade ends when the scale tween ends;
        // with time 0.5 and fadeTime 0.15 the fade starts 0.35 s after the scale starts.
        iTween.ValueTo(gameObject, iTween.Hash("name", "TextColorAnimation", "from", maxAlpha, "to", minAlpha, "time", fadeTime, "looptype",  iTween.LoopType.none, "easetype", fadeEaseType, "delay", (delay + (time - fadeTime)), "onupdate", "OnUpdateTextAlpha", "onupdatetarget", this.gameObject) );
	}

	private void ScaleFontSize(float delay)
	{
		// Collapses the text to size zero at once, so nothing shows during the tween's delay.
		OnUpdateTextSize(0);
		
		iTween.ValueTo(gameObject, iTween.Hash("name", "ScaleFontSize", "from", 0, "to", fontSize, "time", time, "looptype", iTween.LoopType.none, "easetype", easeType, "onupdate", "OnUpdateTextSize", "onupdatetarget", this.gameObject, "delay", delay) );
	}

	private void OnUpdateTextSize(int size)
	{
		text.fontSize = size;
	}

    private void ScaleTransform(float delay)
    {
		// Same immediate collapse as the font-size path, here on the transform.
		OnUpdateTransformScale(0f);

		iTween.ValueTo(gameObject, iTween.Hash("name", "ScaleTransform", "from", 0, "to", scaleTo, "time", time, "looptype", iTween.LoopType.none, "easetype", easeType, "onupdate", "OnUpdateTransformScale", "onupdatetarget", this.gameObject, "delay", delay) );
    }
	
	private void OnUpdateTransformScale(float scale)
	{
		// Scales relative to the local scale captured in Awake; tweening 0 to scaleTo with scaleTo
		// 1 ends at the starting scale.
		transform.localScale = scale * defaultLocalScale;
	}
	
	private void OnUpdateTextAlpha(float alpha)
	{
        // Only the alpha of the cached colour changes; the RGB captured in Awake is kept.
        fontColor.a = alpha;
		text.color = fontColor;
	}

	public void FadeInOut()
	{
		// Uses the same tween name as the ScaleIn fade and loops minAlpha to maxAlpha and back
		// until stopped, for example by the iTween.Stop in ScaleIn.
		iTween.ValueTo(gameObject, iTween.Hash("name", "TextColorAnimation", "from", minAlpha, "to", maxAlpha, "time", time, "looptype",  iTween.LoopType.pingPong, "easetype", easeType, "delay", 0, "onupdate", "OnUpdateTextAlpha", "onupdatetarget", this.gameObject) );
	}
}
