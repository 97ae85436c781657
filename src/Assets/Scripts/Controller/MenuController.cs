/*
 * Base class for menu screens. Init sets the starting state from the visible flag. Show activates
 * the object, hides the title and starts a coroutine that animates the title in, waits half its
 * duration and then calls ShowContent, which subclasses override. Hide animates the title out,
 * deactivates the object after the title's delay, and then calls OnHide. A menu can name a
 * previousMenu, which it hides on show and restores with its music on hide, and it can pause the
 * stage while open.
 */
using System.Collections;
using System.Collections.Generic;

using System;
using UnityEngine;

public class MenuController : MonoBehaviour 
{

    public ControlBase title;
	public Transform bg;
    public bool visible = false;
    protected bool init = false;


	public bool allowInput = false;

    public event Action<MenuController> EventShow;
    public event Action<MenuController> EventHide;

    public MenuController previousMenu;
    private AudioClip previousMenuMusic;
    /// <summary>
    /// Set while this menu is hidden because another menu has replaced it and names it as
    /// previousMenu.
    /// </summary>
    public bool isPreviousMenuOfCurrent = false;

    public bool pauseStage = false;

    public bool showCommonMenu = true;


	public virtual void Awake()
	{
		
	}

	public virtual void Start()
	{
		
	}

    public virtual void Update()
    {
        
    }
   
    public void SetTitle(string t)
    {
        title.SetText(t.ToUpper());
    }

    public void SetFontSize(float fontSize)
    {
        title.SetFontSize(fontSize);
    }

    public float GetTitleFontSize()
    {
        return title.GetFontSize();
    }

	public virtual void Init()
	{
		if (init) return;

		if (bg != null) 
			bg.gameObject.SetActive(true);
		
		// Flips visible before calling Show or Hide so their guard lets the call through. A menu
		// whose visible field is true before Init starts shown; any other starts hidden. The init
		// flag makes this run only once.
		if (visible) 
		{
            visible = false;
            Show();
		}
		else
		{
			visible = true;
            Hide();
		}

		init = true;
    }

    public virtual void Show() { Show(true); }

    public virtual void Show(bool showMenu)
    {
        if (!visible)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            if (bg != null) bg.gameObject.SetActive(true);
            // The title is hidden instantly so ShowMenuCoroutine can animate it in.
            if (title != null) title.HideNow();

            // Show(false) marks the menu visible and runs OnShow without showing the title or
            // content.
            if (showMenu)
            {
                ShowMenu();
            }

            visible = true;
            OnShow();

            if (pauseStage)
            {
                StageController.Instance.PauseStage();
            }
        }
    }

    public void ShowMenu()
    {
        MenusController.Instance.EnableMenus(showCommonMenu);
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        StartCoroutine(ShowMenuCoroutine());
    }

    private IEnumerator ShowMenuCoroutine()
    {
        if (title != null)
        {   
            float time = title.Show();
            // Content starts halfway through the title's show animation, so a 0.6 s animation
            // gives a 0.3 s wait.
            yield return StartCoroutine(Utils.WaitForRealSeconds(time / 2f));
        }

        AudioController.Instance.PlayMenuSlice2();

        ShowContent();
    }

	public virtual void Hide()
	{
        float delay = 0f;

        if (visible)
        {                
            // Before Init completes, the title is hidden instantly, so the first Hide called from
            // Init deactivates the object at once.
            if (init) {                
					
                if (title != null)
                {             
                    delay = title.Hide();
                }
                if (bg != null) bg.gameObject.SetActive(false);
            }
            else
            {     
                if (title != null) title.HideNow();
                if (bg != null) bg.gameObject.SetActive(false);
            }

            visible = false;
            if (delay > 0f)
            {
                // The object stays active 0.2 s past the title's hide time; a delay of 0.5 s gives
                // 0.7 s. In both branches OnHide runs only after deactivation.
                StartCoroutine(SetActiveDelayed(gameObject, false, delay + 0.2f));
            }
            else
            {
                gameObject.SetActive(false);
                OnHide();
            }

            if (pauseStage)
            {
                StageController.Instance.ResumeStage();
            }
        }
    }

    public virtual void ShowContent()
    {

    }

    public virtual void ReleaseButtons()
    { 

    }

    protected virtual void OnShow()
    {
        if (previousMenu != null && previousMenu.visible)
        {
            // Saves the music playing now so OnHide can restore it when this menu closes.
            previousMenuMusic = AudioController.Instance.GetCurrentMusicLoop();

            previousMenu.isPreviousMenuOfCurrent = true;
            previousMenu.Hide();
        }

        if (EventShow!=null)
        {
            EventShow(this);
        }
    }

    protected virtual void OnHide()
    {
        if (previousMenu != null)
        {
            AudioController.Instance.PlayMusicLoopClip(previousMenuMusic);
            previousMenu.isPreviousMenuOfCurrent = false;
            previousMenu.Show();
            // Clearing the link means the previous menu is restored only once.
            previousMenu = null;
        }

        if (EventHide != null)
        {
            EventHide(this);
        }
    }

    protected IEnumerator SetActiveDelayed(GameObject target, bool active, float delay)
    {
        yield return StartCoroutine(Utils.WaitForRealSeconds(delay));
        target.SetActive(active);
        if (target == gameObject)
        {
            OnHide();
        }
    }

    
}
