using UnityEngine;

/// <summary>
/// Settings controller. Shows settings menu and handles input from the menu.
/// </summary>
public class SettingsController : GameStateController, IMainMenuCallback {
	public SettingsMenuController menuCtrl;				// Menu controller.
	
	// Should be called by unity to do init things.
	public void Awake(){
		//we attach the observer to a controller and a gamestate
		GameStateManager.Instance.AttachObserver(GameStateType.SETTINGS, this);
		Debug.Log("AttachObserver");
		// Set during Awake, so the value is in place before this controller handles any game state
		// event.
		delayToInput = 0.75f;
	}

	/// <summary>
	/// Raises the game state init event. Always called first.
	/// </summary>
	/// <param name="type">Gamestate Type</param>
	public override void OnGameStateInit (GameStateType type){
		base.OnGameStateInit (type);

		//init the menu controller
		menuCtrl.Init();
		
		// Until this is set, the menu ignores button presses, because it only forwards them to a
		// non-null callback.
		menuCtrl.callback = this;
	}

	/// <summary>
	/// Raises the game state play event. Called when gamestate is enabled.
	/// </summary>
	/// <param name="type">Gamestate Type</param>
	public override void OnGameStatePlay (GameStateType type){
		base.OnGameStatePlay (type);
		
		menuCtrl.Show();
	}

	/// <summary>
	/// Raises the game state stop event. Called when gamestate is disabled.
	/// </summary>
	/// <param name="type">Gamestate Type</param>
	public override void OnGameStateStop (GameStateType type){
		base.OnGameStateStop (type);
		
		menuCtrl.Hide();
	}
	
	/// <summary>
	/// Raises the game state destroy event. Called when gamescene is exited (i.e. user is going to a new gamestate scene).
	/// </summary>
	/// <param name="type">Gamestate Type</param>
	public override void OnGameStateDestroy (GameStateType type){
		base.OnGameStateDestroy (type);
	}
	
	public void OnButtonPlayPressed() {
		if(!handleInput) return;
	}

	/// <summary>
	/// Raises the button back pressed event.
	/// Actions when user press back on the menu.
	/// </summary>
	public void OnButtonBackPressed() {
		// Ignore presses while the base controller has input disabled.
		if(!handleInput) return;

		// back to main menu
		GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
		// The button sound is played after the state change is requested.
		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonNextPressed(){
		if(!handleInput) return;
	}

	public void OnButtonSoundPressed(bool on){
	}

	/// <summary>
	/// Button 1 is the menu's credits button.
	/// </summary>
	public void OnButton1Pressed(){
		if(!handleInput) return;

		//credits
		GameStateManager.Instance.ChangeStateTo(GameStateType.CREDITS);
	}

	public void OnButton2Pressed(){
	}
}
