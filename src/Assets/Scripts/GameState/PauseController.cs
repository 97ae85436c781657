/*
 * Handles in-game pause. It is not a state observer: PauseGame pauses TimeController, shows the
 * pause menu and turns off music. Play resumes through a two-step countdown, then unpauses,
 * animates time, raises onResumeEvent and hides the menus. Back unpauses at once and raises
 * onBackToMainEvent. Its own handleInput flag is true only from PauseGame until resume or back is
 * chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PauseController : MonoBehaviour, IMainMenuCallback 
{
    public PauseMenuController menuCtrl;

    /// <summary>
    /// Separate from the GameStateController flag; PauseGame is the only code here that sets it to
    /// true.
    /// </summary>
    private bool handleInput = false;

    public TextMeshPro countdownText;


    #region events

    public delegate void ResumeHandler();
    public event ResumeHandler onResumeEvent;

    public delegate void BackToMainHandler();
    public event BackToMainHandler onBackToMainEvent;

    #endregion

    public void Start()
    {
        countdownText.gameObject.SetActive(false);
    }

    public void Init()
    {
        menuCtrl.Init();
    }

    public void PauseGame()
    {
        countdownText.gameObject.SetActive(false);

        menuCtrl.callback = this;
        TimeController.Instance.Paused = true;
        handleInput = true;
        menuCtrl.allowInput = true;
        // The sound toggle mirrors the current music mute setting.
        menuCtrl.soundOn = !AudioController.Instance.MuteMusic;
        menuCtrl.Show();
        MuteSounds(true);
    }

    void MuteSounds(bool val)
    {
        if (val)
        {
            AudioController.Instance.DisableMusic();
        }
        else
        {            
            AudioController.Instance.EnableMusic();
        }
    }

    private void ResumeGame()
    {
        menuCtrl.HideButtons();
        menuCtrl.allowInput = false;
        // Input is closed immediately, so presses during the countdown are ignored; music comes
        // back before the countdown starts.
        handleInput = false;
        MuteSounds(false);
        StartCoroutine(ResumeGameCo());
    }

    IEnumerator ResumeGameCo()
    {
        float delay = Constants.RESUME_GAME_SECONDS_SCALE;
        countdownText.gameObject.SetActive(true);

        countdownText.text = (2).ToString();
        // The waits go through Utils.WaitForRealSeconds while TimeController is still paused; the
        // countdown lasts two delays in total.
        yield return StartCoroutine(Utils.WaitForRealSeconds(delay));

        countdownText.text = (1).ToString();
        yield return StartCoroutine(Utils.WaitForRealSeconds(delay));

        countdownText.text = (0).ToString();
        countdownText.gameObject.SetActive(false);

        TimeController.Instance.Paused = false;
        TimeController.Instance.AnimateTime(0.5f, 0.25f, 0);

        // The null check avoids calling an event that has no subscribers.
        if (onResumeEvent != null)
        {
            onResumeEvent();
        }

        menuCtrl.Hide();
        MenusController.Instance.DisableMenus();
    }

    void BackToMain()
    {
        // Unlike resume, leaving to the main menu unpauses at once with no countdown.
        TimeController.Instance.Paused = false;
        menuCtrl.Hide();
        menuCtrl.allowInput = false;
        handleInput = false;
        MuteSounds(false);
        
        if (onBackToMainEvent != null)
        {
            onBackToMainEvent();
        }
    }

    #region IMainMenuCallback implementation

    public void OnButtonPlayPressed()
    {
        if (!handleInput)
            return;
        
        ResumeGame();
        AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButtonBackPressed()
    {
        if (!handleInput)
            return;

        BackToMain();
        AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButtonNextPressed()
    {
        if (!handleInput)
            return;
    }

    public void OnButtonSoundPressed(bool on)
    {
    }

    public void OnButton1Pressed()
    {
    }

    public void OnButton2Pressed()
    {
    }

    #endregion
}
