/*
 * Slides its own GameObject down by offsetY while the game is in PLAYING state outside the
 * tutorial, and back to its starting position otherwise. iTween moves start only when the visible
 * flag changes.
 */
using UnityEngine;

public class HideToBottomOnPlayScript : MonoBehaviour
{
	private GameObject target;
	private GameStateInfo gameStateInfo;
	private Vector3 defaultPosition;
	
	
	private bool visible = true;
	public float offsetY = -50.0f;
	
	public float animationTime = 0.5f;
	
	
	private void Awake()
	{
		target = gameObject;
        // Show always returns to this world position captured in Awake, and Hide targets it
        // shifted by offsetY: with the default -50 the object ends 50 units lower.
        defaultPosition = target.transform.position;
	}
	
	
	private bool IsPlaying()
	{
		if (gameStateInfo == null)
			gameStateInfo = GameStateManager.Instance.GetGameInfo();
        return gameStateInfo.CurrentState == GameStateType.PLAYING && !gameStateInfo.PlayingTutorial; //tutorial is a special case where no fade out/in is desired
	}
	
	
	private void Update()
	{
        if (gameStateInfo == null)
            gameStateInfo = GameStateManager.Instance.GetGameInfo();

        if (gameStateInfo.CurrentState != GameStateType.PLAYING && visible) return;
		
		if (IsPlaying())
			Hide();
		
		if (!IsPlaying())
			Show();
	}
	
	
	private void Hide()
	{
		if (visible)
		{
			visible = false;
			
            iTween.MoveTo(target, iTween.Hash("name", "Move",
				"position", defaultPosition + new Vector3(0, offsetY, 0),
				"time", animationTime,
                "easetype", iTween.EaseType.easeInOutQuad,
				"delay", 0));
		}
	}
	
	
	private void Show()
	{
		if (!visible)
		{
			visible = true;
			
            iTween.MoveTo(target, iTween.Hash("name", "Move",
				"position", defaultPosition,
				"time", animationTime,
                "easetype", iTween.EaseType.easeInOutQuad,
				"delay", 0));
		}
	}
	
	
}
