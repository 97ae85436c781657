/*
 * Game-mode selection menu: main, stages and random mode buttons appear 0.15 s apart, along with a
 * back button and, if a skin can be bought, a skin button showing the unlock cost. Each frame
 * while visible, presses go to the callback (main to OnButtonPlayPressed, stages to
 * OnButton1Pressed, random to OnButton2Pressed, back to OnButtonBackPressed) and the skin button
 * opens the skin bonus menu. All press flags are then cleared so each press acts once.
 */
using UnityEngine;
using System.Collections;

public class GameModeMenuController : MenuController {
	public Button mainGameButton;
	public Button stagesGameButton;
	public Button randomGameButton;
	public Button backButton;

	public ButtonInstantiator skinsButtonInstantiator;
	private ButtonBase skullsButton;

	public IMainMenuCallback callback;
	public Transform images;

	public override void Init () {
		base.Init();
		if (images != null) images.gameObject.SetActive(false);
		// The skin button comes from the instantiator here, so Init must run before ShowContent
		// and Update use it.
		skullsButton = skinsButtonInstantiator.Init();
	}
	
	public override void ShowContent () {

		backButton.Show();	
		// Locked with its unlock hint at first; the real lock state is set in ShowGameModes just
		// before the button appears.
		randomGameButton.SetLocked(true);
		LocalizeText.SetLocalizedText(randomGameButton.lockHelp.target, "COMPLETE_STAGE_TO_UNLOCK", Constants.STAGE_TO_UNLOCK_RANDOM_MODE);

		if (skullsButton != null && SkinsManager.Instance.CanBuySkin()){
			skullsButton.SetText(Constants.UNLOCK_SKIN_RANDOM_COST.ToString());
			skullsButton.Show();	
		}

		StartCoroutine(ShowGameModes());
		if (images != null) images.gameObject.SetActive(true);
	}
	
	private IEnumerator ShowGameModes () {
		
		mainGameButton.Show();
		yield return new WaitForSeconds(0.15f);
		// Stops if the menu was hidden during the wait, so no button appears after Hide.
		if (!visible) yield break;
		stagesGameButton.Show();

		yield return new WaitForSeconds(0.15f);
		if (!visible) yield break;

		randomGameButton.SetLocked(!GameStateManager.Instance.IsRandomModeUnlocked());
		randomGameButton.Show();
	}
	
	public override void Hide () {
		
		base.Hide();
		
		mainGameButton.Hide();
		stagesGameButton.Hide();
		randomGameButton.Hide();
		backButton.Hide();

		if (skullsButton != null) skullsButton.Hide();

		if (images != null) images.gameObject.SetActive(false);
	}
	
	public override void Update () {
		
		if (!visible) return;

		
		if (mainGameButton.pressed) {
			if (callback != null) callback.OnButtonPlayPressed();
		}
		
		if (stagesGameButton.pressed) {
			if (callback != null) callback.OnButton1Pressed();
		}
		
		if (randomGameButton.pressed) {
			if (callback != null) callback.OnButton2Pressed();
		}
		
		if (backButton.pressed) {
			if (callback != null) callback.OnButtonBackPressed();
		}
				
		if (skullsButton != null && skullsButton.visible && skullsButton.pressed) {
			MenusController.Instance.ShowSkinBonus(this, 0.75f, null);
		}
		
		ReleaseButtons();
	}
	
	public override void ReleaseButtons () {
		base.ReleaseButtons();
		
		mainGameButton.pressed = false;
		stagesGameButton.pressed = false;
		randomGameButton.pressed = false;
		backButton.pressed = false;
		if (skullsButton != null) skullsButton.pressed = false;
	}	
}
