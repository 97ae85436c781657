using UnityEngine;
using System.Collections;

/// <summary>
/// Menu of the survival (random stage) mode: a play button and a back button.
/// </summary>
public class SurvivalMenuController : MenuController
{
	public Button playButton;
	public Button backButton;

	public IMainMenuCallback callback;
	public Transform images;

	public override void Init()
	{
		base.Init();

		if (images != null) images.gameObject.SetActive(false);
	}

	public override void ShowContent()
	{
		if (images != null) images.gameObject.SetActive(true);

		StartCoroutine(ShowButtons());
	}

	private IEnumerator ShowButtons()
	{
		ReleaseButtons();
		yield return new WaitForSeconds(0.2f);

		backButton.Show();
		yield return new WaitForSeconds(0.1f);

		playButton.Show();
		allowInput = true;
	}

	public override void Hide()
	{
		base.Hide();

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
