/*
 * Shows the skins menu either as its own SKINS_MENU state or as an overlay during PLAYING, which
 * pauses game time. Skin changes chosen in the menu go to SkinsManager. Quitting from play shows a
 * fixed 0.75 s countdown, raises `onResumeEvent`, then unpauses time, even if play ended
 * meanwhile. Outside play it changes the game state to PLAYING or back to the previous one. Unlike
 * the powerups menu, music is not muted.
 */
using System.Collections;

public class SkinsController : GameStateController, IMainMenuCallback {

	public delegate void ResumeHandler();
	public event ResumeHandler onResumeEvent;

	public SkinsMenuController menuCtrl;
	public TMPro.TextMeshPro countdownText;

	bool init;
	void Awake() {
		GameStateManager.Instance.AttachObserver(GameStateType.SKINS_MENU, this);
		this.delayToInput = 0.75f;
	}

	public override void Start() {
		base.Start ();
		Init();
	
	}

	public override void OnGameStateInit(GameStateType type) {
		base.OnGameStateInit(type);
		Init();
	}

	public override void OnGameStatePlay(GameStateType type) {
		base.OnGameStatePlay(type);
		ShowSkins();

	}
	
	public override void OnGameStateStop(GameStateType type) {
		base.OnGameStateStop(type);
		menuCtrl.Hide();

		MenusController.Instance.DisableMenus();
	}

	/// <summary>
	/// The init flag also keeps HandleChangeSkin from being subscribed twice when both Start and
	/// OnGameStateInit run.
	/// </summary>
	void Init() {
		if(init) {
			return;
		}

		countdownText.gameObject.SetActive(false);
		menuCtrl.callback = this;
		this.menuCtrl.Init();
		menuCtrl.onChangeSkinEvent += HandleChangeSkin;
		init = true;
	}

	public void ShowSkins() {
		countdownText.gameObject.SetActive(false);

		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.PLAYING) {
			TimeController.Instance.Paused = true;
		}

		handleInput = true;
		menuCtrl.allowInput = true;
		menuCtrl.Show();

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
	/// Turns off input at once, then resumes play or leaves the menu state, depending on the
	/// current game state.
	/// </summary>
	void QuitSkins(bool startGame) {
		menuCtrl.HideContent();

		menuCtrl.allowInput = false;
		handleInput = false;
		
		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.PLAYING) {
			StartCoroutine(ResumeGameCo());
		}
		else {
			StartCoroutine(ChangeStateToPreviousCo(startGame));
		}
	}

	/// <summary>
	/// Returns to the state that was active before the menu for Back, or starts the game for Play.
	/// The stage is refreshed when coming from the main menu.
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
	/// Raises the resume event before unpausing time, and unpauses even when the game is no longer
	/// playing.
	/// </summary>
	IEnumerator ResumeGameCo() {
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.4f));

		if(GameStateManager.Instance.GetGameInfo().IsPlaying()) {
			float delay = 0.75f;
			countdownText.gameObject.SetActive(true);

			countdownText.text = 2.ToString();
			yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
			countdownText.text = 1.ToString();
			yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
			countdownText.text = 0.ToString();

			countdownText.gameObject.SetActive(false);

		}

		if(onResumeEvent != null) {
			onResumeEvent();
		}

		TimeController.Instance.Paused = false;

		menuCtrl.Hide();
		MenusController.Instance.DisableMenus();
	}


	public void OnButtonPlayPressed() {
		if(!handleInput) {
			return;
		}

		QuitSkins(true);

		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonBackPressed() {

		if(!handleInput) {
			return;
		}

		QuitSkins(false);
		
			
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

	void HandleChangeSkin(Skin skin) {

		SkinsManager.Instance.ChangeSkin(skin);
	}
}
