/*
 * Tweens the SpriteRenderer's colour: AnimateColor records the start and target colours, then
 * iTween drives a value from 0 to 1 whose updates call OnUpdateColor, which lerps between them and
 * applies the result through SetColor.
 */
using UnityEngine;

/// <summary>
/// A ColorAnimation over the colour of the object's SpriteRenderer.
/// </summary>
public class SpriteColorAnimation : ColorAnimation
{
	private Color fromColor;
	private Color toColor;

	protected override void SetColor(Color color)
	{
		GetComponent<SpriteRenderer>().color = color;
	}

	protected override void AnimateColor(Color finalColor, float time, iTween.LoopType loop, float delay)
	{
		fromColor = GetComponent<SpriteRenderer>().color;
		toColor = finalColor;

		// Stopping the earlier tween of this name first leaves only one tween calling
		// OnUpdateColor, since two would fight over the same start and target colours.
		iTween.StopByName(gameObject, "ColorAnimation");
		iTween.ValueTo(gameObject, iTween.Hash(
			"name", "ColorAnimation",
			"from", 0f,
			"to", 1f,
			"time", time,
			"looptype", loop,
			"easetype", easeType,
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateColor",
			"delay", delay
			));
	}

	private void OnUpdateColor(float val)
	{
		SetColor(Color.Lerp(fromColor, toColor, val));
	}
}
