/*
 * Shows the powerups menu either as its own POWERS_MENU state or as an overlay during PLAYING. As
 * an overlay it pauses game time and disables music. Quitting from play shows a 2, 1, 0 countdown,
 * unpauses time, and raises `onResumeEvent`. Outside play, quitting changes the game state to
 * PLAYING or back to the previous state. Init runs from both Start and the state init callback, so
 * a flag makes it run once.
 */
using System.Collections;

public class PowerupsController : GameStateController, IMainMenuCallback {

	public delegate void ResumeHandler();
	public event ResumeHandler onResumeEvent;

	public PowerupsMenuController menuCtrl;
	public TMPro.TextMeshPro countdownText;

	bool init;

	void Awake() {
		GameStateManager.Instance.AttachObserver(GameStateType.POWERS_MENU, this);
		this.delayToInput = 0.75f;
	}

	public void Start() {
		Init();
	}

	/// <summary>
	/// Guarded so the menu is initialised once whichever of Start or OnGameStateInit runs first.
	/// </summary>
	void Init() {
		if(init) {
			return;
		}

		countdownText.gameObject.SetActive(false);
		this.menuCtrl.Init();
		init = true;
	}

	public override void OnGameStateInit(GameStateType type) {
		base.OnGameStateInit(type);
		Init();

	}

	public override void OnGameStatePlay(GameStateType type) {
		base.OnGameStatePlay(type);
		ShowPowerups();

	}
	
	public override void OnGameStateStop(GameStateType type) {
		base.OnGameStateStop(type);
		menuCtrl.Hide();

		MenusController.Instance.DisableMenus();
	}
	

	/// <summary>
	/// Sets the callback each time the menu opens, so the menu's buttons call this controller. Time
	/// is paused only when the menu opens on top of gameplay.
	/// </summary>
	public void ShowPowerups() {

		countdownText.gameObject.SetActive(false);

		menuCtrl.callback = this;

		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.PLAYING) {
			TimeController.Instance.Paused = true;
		}

		handleInput = true;
		menuCtrl.allowInput = true;
		menuCtrl.Show();

		MuteSounds(true);

	}

	IEnumerator SetAllowInput(bool value, float delay) {
		yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
		handleInput = value;
		menuCtrl.allowInput = value;
	}

	void MuteSounds(bool val) {
		if(val == true) {
			AudioController.Instance.DisableMusic();
		}
		else {
			AudioController.Instance.EnableMusic();
		}
	}

	/// <summary>
	/// Turns input off at once, so repeated presses do nothing while the exit coroutines run. It
	/// re-enables music unconditionally.
	/// </summary>
	void QuitPowerups(bool startGame) {
		menuCtrl.HideContent();

		menuCtrl.allowInput = false;
		handleInput = false;
		
		MuteSounds(false);

		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.PLAYING) {
			StartCoroutine(ResumeGameCo());
		}
		else {
			StartCoroutine(ChangeStateToPreviousCo(startGame));
		}
		
	}

	/// <summary>
	/// Starts the game for Play, or returns to the state that was active before the menu for Back.
	/// The stage is refreshed when that state was the main menu.
	/// </summary>
	IEnumerator ChangeStateToPreviousCo(bool startGame) {
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.2f));

		menuCtrl.HideButNoContent();

		if(GameStateManager.Instance.PreviousGameState == GameStateType.MAIN_MENU) {
			StageController.Instance.RefreshStage();
		}

		yield return StartCoroutine(Utils.WaitForRealSeconds(0.2f));

		if(startGame) {
			GameStateManager.Instance.ChangeStateTo(GameStateType.PLAYING);
		}
		else {
			GameStateManager.Instance.ChangeStateTo(GameStateManager.Instance.PreviousGameState);
		}
	}

	/// <summary>
	/// The countdown runs only while the game is still playing. Each step waits
	/// RESUME_GAME_SECONDS_SCALE, then time is unpaused and animated. The resume event fires after
	/// time is running again.
	/// </summary>
	IEnumerator ResumeGameCo() {
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.4f));

		if(GameStateManager.Instance.GetGameInfo().IsPlaying()) {
			float delay = Constants.RESUME_GAME_SECONDS_SCALE;
			countdownText.gameObject.SetActive(true);

			countdownText.text = 2.ToString();
			yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
			countdownText.text = 1.ToString();
			yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
			countdownText.text = 0.ToString();

			countdownText.gameObject.SetActive(false);


			TimeController.Instance.Paused = false;
			TimeController.Instance.AnimateTime(0.5f, 0.25f, 0.0f);
		}
		else {
			TimeController.Instance.Paused = false;
		}

		if(onResumeEvent != null) {
			onResumeEvent();
		}

		menuCtrl.Hide();
		MenusController.Instance.DisableMenus();
	}


	/// <summary>
	/// Ignored while input is off, so a press cannot quit the menu twice.
	/// </summary>
	public void OnButtonPlayPressed() {
		if(!handleInput) {
			return;
		}
		
		QuitPowerups(true);

		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonBackPressed() {
		if(!handleInput) {
			return;
		}

		QuitPowerups(false);
		
			
		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonNextPressed() {

		if(!handleInput) {
			return;
		}

	}

	public void OnButtonSoundPressed(bool on) {


	}

	public void OnButton1Pressed() {

	}

	public void OnButton2Pressed() {

	}
	
}
