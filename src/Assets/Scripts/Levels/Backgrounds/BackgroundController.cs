/*
 * Holds the scene's background list and the shared disabled colours, and switches which background
 * is active. The instance is found by tag on first access and cached; each BackgroundScript reads
 * the three disabled colours from it when it initialises.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour 
{
	
	private static BackgroundController _instance = null;

	public BackgroundScript[] backgrounds;

	public Color disabledColor1;
	public Color disabledColor2;
	public Color disabledColor3;

	private int selected;
	
	public static BackgroundController Instance 
	{
		get
		{
			if (_instance == null)
			{
                _instance = GameObject.FindGameObjectWithTag("BackgroundController").GetComponent<BackgroundController>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Deactivates every background, then activates and resets the one at index; an index out of
	/// range throws after the others are already hidden.
	/// </summary>
	public BackgroundScript SelectBackground(int index)
	{
		BackgroundScript selectedBackground = null;
		
		for ( int i = 0; i < backgrounds.Length; i++ )
		{
			GameObject b = backgrounds[i].gameObject;
			
			if( b.activeSelf )
			{
				b.SetActive( false );
			}
		} 
		
		selectedBackground = backgrounds[index];
		
		selectedBackground.gameObject.SetActive( true );
		
		selectedBackground.Reset();
		
		selected = index;
		
		return selectedBackground;
	}
}
