using UnityEngine;

/// <summary>
/// A ColorAnimation over the renderer's shared material, which many renderers (the tiles) use:
/// animating it colours all of them. Changing the material copies the new one's properties into the shared
/// material, so that the renderers that use it take the change.
/// </summary>
public class SharedColorAnimation : ColorAnimation
{
	private Color fromColor;
	private Color toColor;

	public override Material GetTargetMaterial()
	{
		return target.sharedMaterial;
	}

	protected override void SetColor(Color color)
	{
		GetTargetMaterial().SetColor(namedColor.ToString(), color);
	}

	public override void ChangeMaterial(Material mat)
	{
		GetTargetMaterial().CopyPropertiesFromMaterial(mat);
	}

	protected override void AnimateColor(Color finalColor, float time, iTween.LoopType loop, float delay)
	{
		fromColor = GetTargetMaterial().GetColor(namedColor.ToString());
		toColor = finalColor;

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
