/*
 * Runs the pause screen. On show it turns on its images and shows the back and play buttons. While
 * allowInput is set, Update sends the back button or Escape to OnButtonBackPressed and the play
 * button or Return to OnButtonPlayPressed on the callback, then clears both pressed flags.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class PauseMenuController : MenuController
{	
	public TextAnimController labelScore;
	public TextAnimController numScore;

	public Button backButton;

	public Button playButton;

	public IMainMenuCallback callback;

	public Transform images;

	public bool soundOn = true;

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
        // Stale presses are cleared before the buttons reappear, so a press from an earlier
        // showing cannot fire.
        ReleaseButtons();
        backButton.Show();
        playButton.Show();
        yield break;
    }

    public void HideButtons()
    {
        if (backButton != null)
        {
            backButton.Hide();
        }
        if (playButton != null)
        {
            playButton.Hide();
        }
    }

    public override void Hide()
    {
        base.Hide();
		HideButtons();

        if (images != null) images.gameObject.SetActive(false);
    }

	public override void Update()
	{
        // Input is ignored until allowInput is set to true.
        if (!visible || !allowInput) return;

		if (backButton.pressed || Input.GetKeyDown(KeyCode.Escape))
        {
            if (callback != null)
            {
                callback.OnButtonBackPressed();
            }
		}

		if (playButton.pressed || Input.GetKeyDown(KeyCode.Return))
        {
            if (callback != null)
            {
                callback.OnButtonPlayPressed();
            }
        }

        // Flags are cleared every frame, so each press fires once.
        ReleaseButtons();
	}

    public override void ReleaseButtons()
    {
        base.ReleaseButtons();
        backButton.pressed = false;
        playButton.pressed = false;
    }
}
