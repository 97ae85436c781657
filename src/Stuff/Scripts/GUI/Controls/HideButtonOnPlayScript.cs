/*
 * Hides the Button2 on this GameObject while the game is in PLAYING state outside the tutorial and
 * shows it otherwise. Its own visible flag makes button.Hide and button.Show run only on a change.
 */
using UnityEngine;

public class HideButtonOnPlayScript : MonoBehaviour
{
	private Button2 button;
	private GameStateInfo gameStateInfo;	
	
	
	private bool visible = true;
	
	
	private void Awake()
	{
		button = gameObject.GetComponent<Button2>();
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

        // Outside PLAYING with the button already visible nothing needs restoring, so the frame
        // ends early.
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
			button.Hide();			
		}
	}
	
	
	private void Show()
	{
		if (!visible)
		{
			visible = true;
			button.Show();			
		}
	}
	
	
}
