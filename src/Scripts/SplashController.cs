/*
 * Shows the splash screen for the SPLASH_SCREEN state and then switches to the main menu. The logo
 * animates in, and the loading text appears after the animation plus 2 s. If the user is not
 * signed out and services are not connected, it starts a connection and waits a fixed 3 s before
 * continuing. The logo then animates out with thunder effects, the stage is reselected, and the
 * state changes to MAIN_MENU. On stop it hides itself and, after 1.5 s, detaches and destroys its
 * own object.
 */
using System.Collections;
using Fyber;

public class SplashController : GameStateController {

	public UnityEngine.Transform bg;
	public AnimController logo;
	public ColorAnimation separationAnim;
	public ColorAnimation thunder1Anim;
	public ColorAnimation thunder2Anim;
	public UnityEngine.GameObject loadingText;

	bool gameStarted;

	public void Awake() {
		GameStateManager.Instance.AttachObserver(GameStateType.SPLASH_SCREEN, this);
		UnityEngine.Debug.Log("AttachObserver");
	}
	
	/// <summary>
	/// Deactivates itself when the game starts in any state other than the splash screen.
	/// </summary>
	public void Start() {
		if(GameStateManager.Instance.GetGameInfo().CurrentState != GameStateType.SPLASH_SCREEN) {
			gameObject.SetActive(false);
		}
	}
	
	public override void OnGameStateInit(GameStateType type) {
		base.OnGameStateInit(type);
		
		if(bg != null) {
			bg.gameObject.SetActive(false);
		}
		
		if(logo != null) {
			logo.Hide();
		}
	}
	
	public override void OnGameStatePlay(GameStateType type) {
		base.OnGameStatePlay(type);
		gameObject.SetActive(true);
		

		AudioController.Instance.PlaySplashScreenMusic();
		
		if(bg != null) {
			bg.gameObject.SetActive(true);
		}
		
		StartCoroutine(AnimateLogo());
	}

	/// <summary>
	/// Guarded by `gameStarted`, so the exit sequence runs once.
	/// </summary>
	void StartGame() {
		if(!gameStarted) {
			StartCoroutine(StartGameCo());
			gameStarted = true;
		}
	}

	IEnumerator AnimateLogo() {
		float animTime = logo.AnimateMessage(MsgAnimation.LeftToMiddle);

		AudioController.Instance.PlayMenuSlice2(0.25f);
		
		yield return new UnityEngine.WaitForSeconds(animTime + 2.0f);

		loadingText.gameObject.SetActive(true);
		loadingText.GetComponent<TextMeshAnimator>().FadeInOut();

		if(!GameStatePrefs.IsUserSignedOut() && !ServicesController.Instance.IsConnected()) {
			ServicesController.Instance.Connect(null);
			StartCoroutine(StartGameDelayed());
		}
		else {
			StartGame();
		}
	}

	IEnumerator StartGameDelayed() {
		yield return new UnityEngine.WaitForSeconds(3.0f);
		StartGame();
	}

	IEnumerator StartGameCo() {
		float logoAnimTime = logo.AnimateMessage(MsgAnimation.MiddleToRight);
		
		// Waits 30% of the logo's exit animation before the thunder effects, so they overlap the
		// animation.
		yield return new UnityEngine.WaitForSeconds(logoAnimTime * 0.3f);
		
		thunder1Anim.PlayOnce();
		yield return new UnityEngine.WaitForSeconds(0.25f);
		thunder2Anim.PlayOnce();
		yield return new UnityEngine.WaitForSeconds(0.25f);
		separationAnim.PlayOnce();


		loadingText.gameObject.SetActive(false);

		StageController.Instance.ReselectStage();

		
		GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
	}


	public override void OnGameStateStop(GameStateType type) {
		base.OnGameStateStop(type);
		
		if(bg != null) {
			bg.gameObject.SetActive(false);
		}
		
		if(logo != null) {
			logo.Hide();
		}
		
		StartCoroutine(DeactivateDelayed());
	}
	
	/// <summary>
	/// Detaches and destroys the object after hiding it.
	/// </summary>
	IEnumerator DeactivateDelayed() {
		yield return new UnityEngine.WaitForSeconds(1.5f);
		gameObject.SetActive(false);

		GameStateManager.Instance.DetachObserver(GameStateType.SPLASH_SCREEN, this);
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public override void OnGameStateDestroy(GameStateType type) {
		base.OnGameStateDestroy(type);
	}
	
}
