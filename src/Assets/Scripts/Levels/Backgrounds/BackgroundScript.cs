/*
 * Switches the _TintColor of three layer renderers between the colours read from their materials
 * at initialisation and the disabled colours taken from BackgroundController. Reset restarts the
 * ScrollingTexture on each layer.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour 
{
	public Renderer layer1;
	public Renderer layer2; 
	public Renderer layer3;

	private Color color1;
	private Color color2;
	private Color color3;

	private Color disabledColor1;
	private Color disabledColor2;
	private Color disabledColor3;
	private bool initialized;

	void Awake()
    {
		Init ();
	}

	/// <summary>
	/// The initialized guard makes this run once, whether it is reached from Awake or from an
	/// earlier SetDisabled; the original tints must be read before any SetDisabled(true) overwrites
	/// them.
	/// </summary>
	void Init()
	{
		if (initialized)
		{
			return;
		}
		// Renderer.material gives this renderer its own material instance, so tint changes here
		// don't reach other objects that share the material.
		color1 = layer1.material.GetColor("_TintColor");
		color2 = layer2.material.GetColor("_TintColor");
		color3 = layer3.material.GetColor("_TintColor");

		disabledColor1 = BackgroundController.Instance.disabledColor1;
		disabledColor2 = BackgroundController.Instance.disabledColor2;
		disabledColor3 = BackgroundController.Instance.disabledColor3;
		initialized = true;
	}

	public void SetDisabled (bool disabled)
	{
		// Lets SetDisabled work even when it is called before Awake has run.
		if (!initialized)
		{
			Init ();
		}
		if (disabled)
		{
			layer1.material.SetColor("_TintColor", disabledColor1);
			layer2.material.SetColor("_TintColor", disabledColor2);
			layer3.material.SetColor("_TintColor", disabledColor3);
		}
		else
		{
			layer1.material.SetColor("_TintColor", color1);
			layer2.material.SetColor("_TintColor", color2);
			layer3.material.SetColor("_TintColor", color3);
		}
	}
	
	public void Reset()
	{
		layer1.GetComponent<ScrollingTexture>().Reset();
		layer2.GetComponent<ScrollingTexture>().Reset();
		layer3.GetComponent<ScrollingTexture>().Reset();
	}
}
