/*
 * Bonus menu whose title color animation switches between a skin palette and the scene-set gift
 * palette. Buttons appear 0.1 s apart: share, then retry priced at the skin cost if enabled and a
 * skin is buyable, then video retry if enabled, then back. Configure chooses the optional buttons
 * and affects the next ShowContent. Update maps back or Escape to OnButtonBackPressed, retry or
 * Return to OnButtonPlayPressed, video to OnButton2Pressed and share to OnButton1Pressed, then
 * clears the press flags.
 */
using UnityEngine;
using System.Collections;
using Fyber;

public class BonusMenuController : MenuController {
	
	public Button backButton;
	public Button2 retryButton;
	public Button2 retryVideoButton;
	public Button2 shareButton;

	public IMainMenuCallback callback;
	public Transform images;
	public ColorAnimation titleColorAnimation;
	public Color titleAnimationSkinColorFrom;
	public Color titleAnimationSkinColorTo;

	private Color titleAnimationColorFrom;
	private Color titleAnimationColorTo;
	
	private bool showRetryVideo;
	private bool showRetry = true;

	public override void Awake () {
		base.Awake();
		// Saved so SetStateAsGift can restore the scene colors after SetStateAsSkin replaced them.
		titleAnimationColorFrom = titleColorAnimation.colorFrom;
		titleAnimationColorTo = titleColorAnimation.colorTo;
	}

	public void SetStateAsSkin () {
		titleColorAnimation.colorFrom = titleAnimationSkinColorFrom;
		titleColorAnimation.colorTo = titleAnimationSkinColorTo;
		// Stopping first makes the animation restart with the new colors.
		titleColorAnimation.ForceStopAnimation();
		titleColorAnimation.StartAnimation();
	}

	public void SetStateAsGift () {
		titleColorAnimation.colorFrom = titleAnimationColorFrom;
		titleColorAnimation.colorTo = titleAnimationColorTo;
		titleColorAnimation.ForceStopAnimation();
		titleColorAnimation.StartAnimation();
	}
	
	public override void Init () {
		base.Init();
		if (images != null) images.gameObject.SetActive(false);
	}
	
	public override void ShowContent () {
		if (images != null) images.gameObject.SetActive(true);
		StartCoroutine(ShowButtons());
	}
	
	public void Configure(bool showRetry, bool showRetryVideo){
		this.showRetry = showRetry;
		this.showRetryVideo = showRetryVideo;
	}
	
	private IEnumerator ShowButtons () {
		
		// Clears presses left from before the buttons appear.
		ReleaseButtons();
		
		yield return new WaitForSeconds(0.1f);
		shareButton.Show();
				
		yield return new WaitForSeconds(0.1f);

		// Each optional button shown adds 0.1 s before back appears: with both, back shows at 0.4
		// s.
		if (showRetry && retryButton != null && SkinsManager.Instance.CanBuySkin()){
			retryButton.SetText(Constants.UNLOCK_SKIN_RANDOM_COST.ToString());
			retryButton.Show();	

			yield return new WaitForSeconds(0.1f);
		}
		
		if (showRetryVideo && retryVideoButton != null){
			retryVideoButton.Show();	

			yield return new WaitForSeconds(0.1f);
		}
				
		AudioController.Instance.PlayMenuSlice3();
		backButton.Show();		
	}
	
	private IEnumerator HideButtonsWithDelay () {
		
		backButton.Hide();

		yield return new WaitForSeconds(0.1f);
		
		retryButton.Hide();
		retryVideoButton.Hide();
		
		yield return new WaitForSeconds(0.1f);
		
		shareButton.Hide();
	}
	
	private void HideButtons () {
		
		backButton.Hide();
		retryButton.Hide();
		retryVideoButton.Hide();
		shareButton.Hide();
	}
	
	public override void Hide () {
		base.Hide();
		// A coroutine cannot start on an inactive object, so the buttons are hidden at once
		// instead.
		if (gameObject.activeInHierarchy){
			StartCoroutine(HideButtonsWithDelay());
		}else{
			HideButtons();
		}
		if (images != null) images.gameObject.SetActive(false);
	}
	
	public override void Update () {
		
		if (!visible || !allowInput) return;
		
		if (backButton.visible) {
			if (backButton.pressed || Input.GetKeyDown(KeyCode.Escape)) {
				if (callback != null) callback.OnButtonBackPressed();
			}
		}
		
		if (retryButton.visible) {
			// Return triggers retry only while the retry button is visible.
			if (retryButton.pressed || Input.GetKeyDown(KeyCode.Return)) {
				if (callback != null) callback.OnButtonPlayPressed();
			}
		}
		
		if (retryVideoButton.visible) {
			if (retryVideoButton.pressed) {
				if (callback != null) callback.OnButton2Pressed();
			}
		}

		if (shareButton != null && shareButton.visible) {
			if (shareButton.pressed) {
				if (callback != null) callback.OnButton1Pressed();
			}
		}
		
		ReleaseButtons();
	}
	
	public override void ReleaseButtons () {
		base.ReleaseButtons();
		
		backButton.pressed = false;
		retryButton.pressed = false;
		retryVideoButton.pressed = false;
		shareButton.pressed = false;
	}	
}
