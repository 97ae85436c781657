// Stand-in for the screenshot asset (ScreenCapture.Instance.GetScreenshot): there is no screen to
// read, so each screenshot is a small blank texture.
using UnityEngine;

public enum CaptureMethod
{
	ReadPixels_Synch
}

public class ScreenCapture
{
	private static ScreenCapture _instance;
	public static ScreenCapture Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ScreenCapture();
			}
			return _instance;
		}
	}

	public Texture2D GetScreenshot(CaptureMethod method)
	{
		return new Texture2D(4, 4);
	}
}
