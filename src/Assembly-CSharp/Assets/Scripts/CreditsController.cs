/*
 * Observes the CREDITS game state, passes its init, play and stop steps to the credits menu and
 * serves as that menu's button callback. Back switches to SETTINGS and plays the press sound.
 * Handlers first check the inherited handleInput flag.
 */
using UnityEngine;

public class CreditsController : GameStateController, IMainMenuCallback {
		
	public CreditsMenuController menuCtrl;
	
	public void Awake () {
		GameStateManager.Instance.AttachObserver(GameStateType.CREDITS, this);
		Debug.Log("AttachObserver");
		delayToInput = 0.75f;
	}
	
	public override void OnGameStateInit (GameStateType type) {
		base.OnGameStateInit(type);
		menuCtrl.Init();
		// Set after Init so the menu's button presses report to this controller.
		menuCtrl.callback = this;
	}
	
	public override void OnGameStatePlay (GameStateType type) {
		base.OnGameStatePlay(type);
		menuCtrl.Show();
	}
	
	public override void OnGameStateStop (GameStateType type) {
		base.OnGameStateStop(type);
		menuCtrl.Hide();
	}
	
	public override void OnGameStateDestroy (GameStateType type) {
		base.OnGameStateDestroy(type);
	}
	
	public void OnButtonPlayPressed () {
		if (!handleInput) return;
	}
	
	public void OnButtonBackPressed () {
		if (!handleInput) return;
		GameStateManager.Instance.ChangeStateTo(GameStateType.SETTINGS);
		AudioController.Instance.PlayMenuButtonPress();
	}
	
	public void OnButtonNextPressed () {
		if (!handleInput) return;
	}
	
	public void OnButtonSoundPressed (bool on) {
	}

	public void OnButton1Pressed () {
	}

	public void OnButton2Pressed()
	{
	}
}
