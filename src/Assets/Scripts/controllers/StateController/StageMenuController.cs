/*
 * Drives the stage selector menu. ShowContent shows the stage through StageController and starts a
 * coroutine that brings in the back button, then the play button, and only then allows input.
 * Update turns button presses into callback calls and clears them every frame. playEnabled
 * remembers whether play may show, so ShowPlay and HidePlay behave the same whether the coroutine
 * has finished or not.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Menu of the stage selector: the StageController's stage info and arrows, a play button (hidden while the
/// selected stage is locked) and a back button.
/// </summary>
public class StageMenuController : MenuController
{
	public Button playButton;
	public Button backButton;

	public IMainMenuCallback callback;
	public Transform images;

	private bool playEnabled = true;

	public override void Init()
	{
		base.Init();

		if (images != null) images.gameObject.SetActive(false);
	}

	public override void ShowContent()
	{
		if (images != null) images.gameObject.SetActive(true);

		StageController.Instance.Show();
		StartCoroutine(ShowButtons());
	}

	private IEnumerator ShowButtons()
	{
		ReleaseButtons();
		yield return new WaitForSeconds(0.2f);
		// If the menu was hidden during the wait, stopping here keeps the buttons off a hidden
		// menu.
		if (!visible) yield break;

		backButton.Show();
		yield return new WaitForSeconds(0.1f);
		if (!visible) yield break;

		if (playEnabled)
		{
			playButton.Show();
		}
		allowInput = true;
	}

	public void ShowPlay()
	{
		playEnabled = true;
		// Until input is allowed, the coroutine is still pending and shows play from playEnabled
		// itself.
		if (allowInput)
		{
			playButton.Show();
		}
	}

	public void HidePlay()
	{
		playEnabled = false;
		playButton.Hide();
	}

	public override void Hide()
	{
		base.Hide();

		StageController.Instance.Hide();
		backButton.Hide();
		playButton.Hide();
		allowInput = false;

		if (images != null) images.gameObject.SetActive(false);
	}

	public override void Update()
	{
		if (!visible || !allowInput) return;

		if (playButton.pressed)
		{
			if (callback != null) callback.OnButtonPlayPressed();
		}

		if (backButton.pressed)
		{
			if (callback != null) callback.OnButtonBackPressed();
		}

		ReleaseButtons();
	}

	public override void ReleaseButtons()
	{
		base.ReleaseButtons();

		playButton.pressed = false;
		backButton.pressed = false;
	}
}
