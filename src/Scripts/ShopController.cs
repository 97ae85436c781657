/*
 * Opens the shop menu on top of another menu. If `previousMenu` is visible, it is marked and
 * hidden, and after 0.3 s the shop shows with music disabled. Back hides the content and, 0.4 s
 * later, the shop. After another 0.2 s it shows the previous menu again.
 */
using System.Collections;

public class ShopController : UnityEngine.MonoBehaviour, IMainMenuCallback {

	public ShopMenuController menuCtrl;
	public MenuController previousMenu;

	bool handleInput;
	/// <summary>
	/// Whether music was already disabled when the shop opened; QuitShop re-enables music only if
	/// it was on.
	/// </summary>
	bool musicOff;
	void Start() {
		Init();

	}

	void Init() {
		this.menuCtrl.Init();
		this.menuCtrl.callback = this;
	}

	public void ShowShop() {

		if(this.previousMenu != null && previousMenu.visible) {
			previousMenu.isPreviousMenuOfCurrent = true;
			previousMenu.Hide();
		}

		// Activates the object first, because Unity cannot start a coroutine on an inactive
		// GameObject.
		gameObject.SetActive(true);

		StartCoroutine(ShowShopCo());
	}

	IEnumerator ShowShopCo() {

		yield return StartCoroutine(Utils.WaitForRealSeconds(0.3f));

		menuCtrl.callback = this;



		handleInput = true;
		menuCtrl.allowInput = true;
		menuCtrl.Show();

		musicOff = AudioController.Instance.musicDisabled;
		AudioController.Instance.DisableMusic();
	}
	
	void QuitShop() {
		menuCtrl.HideContent();

		menuCtrl.allowInput = false;
		handleInput = false;

		if(!musicOff) {
			AudioController.Instance.EnableMusic();
		}

		
		StartCoroutine(QuitMenuCo());
	}

	IEnumerator QuitMenuCo() {
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.4f));

		menuCtrl.Hide();

		yield return StartCoroutine(Utils.WaitForRealSeconds(0.2f));

		if(this.previousMenu != null) {
			this.previousMenu.isPreviousMenuOfCurrent = false;
			this.previousMenu.Show();
		}

	}


	public void OnButtonPlayPressed() {
	}

	public void OnButtonBackPressed() {
		if(!handleInput) {
			return;
		}

		AudioController.Instance.PlayMenuButtonPress();
		QuitShop();
	}

	public void OnButtonNextPressed() {

	}

	public void OnButtonSoundPressed(bool on) {

	}

	public void OnButton1Pressed() {

	}

	public void OnButton2Pressed() {

	}

}
