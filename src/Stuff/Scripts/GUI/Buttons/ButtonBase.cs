using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Base button: hover and click scaling, a locked state with its own material and help text, and
/// show/hide/click events.
/// </summary>
public class ButtonBase : MonoBehaviour
{
    public float onHoverScale = 1.2f;
    public float onClickScale = 1.2f;

    private float currentScale;

    public bool visible = true;
    public bool pressed = false;
    public MsgAnimation animationType = MsgAnimation.LeftToMiddle;

    public bool isEnabled = true; //eg. a button already purchased should not be enabled because pressing it again will try to purchase it again having enough funds!
	private bool scaleLocked; //indicates if we're temporal locked in a scaled state, eg. when pressing a button we wan't to keep it scaled for a certain amount of time.
	private float scaleLockTimeout; //seconds
	public int playSoundOnPress=0;
				
    //locked state
    public GameObject lockImg;

    public FadeTextScript lockHelp;
    public GameObject buttonBg;
    public GameObject buttonImg;
    public GameObject buttonImgBg;
    public Material lockedBgMaterial;
    private Material defaultBgMaterial;
    /// <summary>
    /// Initialised with empty delegates, so raising an event with no subscribers does nothing.
    /// </summary>
    public event Action<ButtonBase> EventShow = delegate { };
    public event Action<ButtonBase> EventHide = delegate { };
    public event Action<ButtonBase> EventClick = delegate { };
    protected bool locked;
    protected bool init;

    public bool IsLocked()
    {
        return locked;
    }

    private Vector3 defaultScale;
    public ColorAnimation bgColorAnimation; //text color animation (one on the GO root or another at the textMesh go, see few lines below)
    public ColorAnimation bgColorAnimation2; //text color animation (one on the GO root or another at the textMesh go, see few lines above)

    protected virtual void Awake()
    {
        // Captured before any scale change, so ChangeScale multiplies from the authored scale;
        // e.g. (2,2,1) with onHoverScale 1.2 gives (2.4,2.4,1.2).
        defaultScale = transform.localScale;

        // Init is guarded by the init flag, so calling it again later does not redo the setup.
        Init();
    }

    public virtual void Init()
    {
        if (init)
            return;

        // A button authored with visible = false deactivates itself here; Show reactivates it.
        if (!visible)
        {
            gameObject.SetActive(false);
            if (buttonImg != null)
                buttonImg.SetActive(false);
        }

        if (buttonBg != null)
        {
            // Requires a Renderer on buttonBg. Stored so SetLocked can restore it after swapping
            // in lockedBgMaterial.
            defaultBgMaterial = buttonBg.GetComponent<Renderer>().material;
        }

        if (lockHelp != null)
            lockHelp.Hide();

        init = true;
    }

    /// <summary>
    /// Re-applies the current lock state so the new material takes effect at once; a null lockText
    /// leaves the help text untouched.
    /// </summary>
    public void SetDefaultBgMaterial(Material mat) {
        defaultBgMaterial = mat;
        SetLocked(locked, null);
    }

    public virtual void Update()
    {
        if (!visible)
            return;

        if (scaleLocked) //check if a time it's been scaled on button to keep it scaled for a time
        {
            // Counts down the 0.2 s set in ChangeToClicked; once it drops below zero the click
            // scale is released back to 1.
            scaleLockTimeout -= TimeController.Instance.RealDeltaTime;
            if (scaleLockTimeout < 0)
            {
                scaleLocked = false;
                ResetScale();
            }
        }
    }

    void OnMouseEnter()
    {
        if (Constants.MOBILE_DEPLOY)
            return; //iOS 9 on iPads generates a OnMouseEnter() event on regular touches, so we avoid this event with this checking if the build isn't done for PC

        // Hover scaling is skipped while the click scale is locked so the press feedback isn't
        // overwritten.
        if (visible)
            if (!scaleLocked && currentScale != onHoverScale)
                ChangeScale(onHoverScale);
    }

    /// <summary>
    /// Repeats the hover check every frame, so the hover scale returns after a scale lock expires
    /// while the pointer is still over the button.
    /// </summary>
    void OnMouseOver()
    {
        if (Constants.MOBILE_DEPLOY)
            return; //iOS 9 on iPads generates a OnMouseEnter() event on regular touches, so we avoid this event with this checking if the build isn't done for PC


        if (visible)
            if (!scaleLocked && currentScale != onHoverScale)
                ChangeScale(onHoverScale);
    }

    void OnMouseExit()
    {
        // Runs on mobile builds too; ResetScale itself checks visibility.
        ResetScale();
    }

    void OnMouseDown()
    {
        OnClick();
    }

	public virtual void SetText(string text)
	{
	}
	
	/// <summary>
	/// Does nothing while hidden or disabled. A locked button still raises EventClick after playing
	/// the locked sound and help text, so listeners must check IsLocked themselves.
	/// </summary>
	protected virtual void OnClick()
	{
		if(visible)
		{
            if (isEnabled)
            {
                if (!locked)
                {
                    pressed = true;
                    if (playSoundOnPress > 0) AudioController.Instance.PlayMenuButtonPress(playSoundOnPress); //0 means no sound

                    ChangeToClicked();
                }
                else
                {
                    if (lockHelp != null)
                    {
                        lockHelp.FadeIn();
                        lockHelp.FadeOut(true);
                    }
                    AudioController.Instance.PlayMenuButtonLocked();
                }

                if (EventClick != null)
                    EventClick(this);
            }
		}
	}

    public void ChangeToClicked()
    {
        // If the button is already at click scale nothing happens, so repeated presses inside the
        // lock don't restart the timeout.
        if (currentScale != onClickScale)
        {
            ChangeScale(onClickScale);
            currentScale = onClickScale;

            scaleLocked = true; //lock the button to not allow others onHover interactions
            scaleLockTimeout = 0.2f;
        }
    }

    public void ResetScale()
    {
        if (visible && currentScale != 1.0f)
            ChangeScale(1.0f);
    }

    protected void ChangeScale(float scale)
    {
        currentScale = scale;
        transform.localScale = defaultScale * currentScale;
    }

    public virtual void Show()
    {
        // Already visible means no-op, so EventShow is not raised twice.
        if(visible) return;

        visible = true;
        // Must be activated before StartCoroutine; Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(ShowCo());
		
		// EventShow fires immediately, before the show animation finishes.
		OnShow();
    }
	
	protected void OnShow()
	{
		//safety protection...
		if(EventShow != null)
			EventShow (this);
	}
	
	protected void OnHide()
	{
		//safety protection...
		if(EventHide!=null)
			EventHide(this);
	}

    public IEnumerator ShowCo()
    {
        // lockImg and buttonImg appear only after the show animation time has passed, so they
        // don't pop in before the button arrives.
        float animTime = ShowButton();
        if (animTime > 0)
            yield return new WaitForSeconds(animTime);

        // The lock icon follows the locked flag as it stands when the wait ends.
        if (lockImg != null)
            lockImg.SetActive(locked);

        if (buttonImg != null)
            buttonImg.SetActive(true);
    }
        

    protected virtual float ShowButton()
    {
        //TO OVERRIDE
        return 0;
    }
	
	/// <summary>
	/// Maps animationType to an entry animation; LeftToRight enters from the left like
	/// LeftToMiddle. Any other type animates nothing and returns 0.
	/// </summary>
	protected float ShowTextAnim(AnimController textAnim, float delay)
	{
		float time = 0;	
        
        if (textAnim != null)
        {
            switch (animationType)
            {
                case MsgAnimation.RightToMiddle:
                    time = textAnim.AnimateMessage(MsgAnimation.RightToMiddle, delay);
                    break;
                case MsgAnimation.LeftToRight:
                case MsgAnimation.LeftToMiddle:
                    time = textAnim.AnimateMessage(MsgAnimation.LeftToMiddle, delay);
                    break;
            }
        }
		
		return time;
	}

    protected void HideTextAnim(AnimController textAnim, float delay)
	{
		if(textAnim != null)
        {
            if (animationType == MsgAnimation.RightToMiddle)
                textAnim.AnimateMessage(MsgAnimation.MiddleToRight, delay);
            else
                textAnim.AnimateMessage(MsgAnimation.MiddleToRight, delay);

            switch (animationType)
            {
                case MsgAnimation.LeftToRight:
                case MsgAnimation.RightToMiddle:
                    textAnim.AnimateMessage(MsgAnimation.MiddleToRight);
                    break;
                case MsgAnimation.LeftToMiddle:
                    textAnim.AnimateMessage(MsgAnimation.MiddleToLeft);
                    break;
            }
        }
	}

    public virtual void Hide()
    {
        Hide(0);
    }

    public virtual void Hide(float delay)
    {
        if(!visible) return;

        // With a delay the object stays active until the delay passes so the hide animation can
        // play; visible becomes false immediately.
        if (delay > 0)
		{
            StartCoroutine(SetActiveDelayed(false, delay));
        }
        else
        {
            gameObject.SetActive(false);
        }
        visible = false;
        // lockImg, buttonImg and lockHelp are hidden at once, not after the delay.
        HideButton(delay);
		
		if(lockImg!=null)
            lockImg.SetActive(false);
		
		if(buttonImg!=null)
            buttonImg.SetActive(false);
		
		if(lockHelp != null)
            lockHelp.Hide();

		OnHide();
    }

    public virtual void HideButton(float delay)
    {
        //TO OVERRIDE
    }

    IEnumerator SetActiveDelayed(bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(active);
    }

    public virtual void SetLocked(bool locked)
    {
        SetLocked(locked, null);
    }

    public virtual void SetLocked(bool locked, string lockText)
    {
        this.locked = locked;

        // The lock icon shows only while visible; ShowCo syncs it again when the button appears.
        if (lockImg != null)
            lockImg.SetActive(locked && visible);

        // A null or empty lockText keeps the existing help text.
        if (!string.IsNullOrEmpty(lockText) && lockHelp != null)
            lockHelp.target.text = lockText;

        // The swap needs lockedBgMaterial; buttonBg and buttonImgBg share the same locked and
        // default materials.
        if (buttonBg != null && lockedBgMaterial != null)
        {
            Renderer renderer = buttonBg.GetComponent<Renderer>();
            renderer.material = locked ?
                lockedBgMaterial : defaultBgMaterial;
        }

        if (buttonImgBg != null && lockedBgMaterial != null)
        {
            Renderer renderer = buttonImgBg.GetComponent<Renderer>();
            renderer.material = locked ?
                lockedBgMaterial : defaultBgMaterial;
        }
    }

    /// <summary>
    /// Starts only the animations that are not already playing, so repeated calls don't restart
    /// them.
    /// </summary>
    public void PlayColorAnimations()
    {
        if (bgColorAnimation != null && !bgColorAnimation.IsPlayingAnim())
        {
            bgColorAnimation.StartAnimation();
        }
        if (bgColorAnimation2 != null && !bgColorAnimation2.IsPlayingAnim())
        {
            bgColorAnimation2.StartAnimation();
        }
    }

    /// <summary>
    /// Returns true if at least one animation was playing and got stopped.
    /// </summary>
    public bool StopColorAnimations()
    {
        bool stopped = false;
        if (bgColorAnimation != null && bgColorAnimation.IsPlayingAnim())
        {
            bgColorAnimation.StopAnimation();
            stopped = true;
        }
        if (bgColorAnimation2 != null && bgColorAnimation2.IsPlayingAnim())
        {
            bgColorAnimation2.StopAnimation();
            stopped = true;
        }
        return stopped;
    }
}
