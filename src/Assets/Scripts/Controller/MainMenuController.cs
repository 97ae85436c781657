/*
 * Runs the main menu screen. Init creates the runtime buttons and sets the random-mode lock.
 * ShowContent reveals the fixed buttons and the selected skin, then a coroutine reveals the bonus
 * buttons one after another. Update polls each button's pressed flag every frame: play, stages and
 * random go to the IMainMenuCallback, the others switch state or open menus, and ReleaseButtons
 * then clears every flag so each press is acted on once. Hide reverses ShowContent, staggering the
 * bonus buttons only while the object is still active.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MainMenuController : MenuController
{

	public Button playButton;
    public Button2 playButton2;
    public Button creditsButton;

    public Button randomButton;
    public Button stagesButton;

    public ButtonInstantiator leaderboardButtonInstantiator;
    /// <summary>
    /// Each private button is returned by its instantiator's Init. settingsButton stays null when
    /// no settings instantiator is assigned.
    /// </summary>
    private ButtonBase leaderboardButton;
    public ButtonInstantiator achievementsButtonInstantiator;
    private ButtonBase achievementsButton;

    public ButtonInstantiator settingsButtonInstantiator;
    private ButtonBase settingsButton;

    public ButtonInstantiator buySkinsButtonInstantiator;
    private ButtonBase buySkinButton;

    public ButtonInstantiator giftButtonInstantiator;
    private ButtonBase giftButton;

    public ButtonInstantiator skinsButtonInstantiator;
    private ButtonBase skinsButton;

    public ButtonInstantiator powersButtonInstantiator;
    private ButtonBase powersButton;
    
    public Transform images;

    /// <summary>
    /// Receives play, stages and random presses. Credits, leaderboard, settings and achievements
    /// also do nothing while it is null, even though they never call it.
    /// </summary>
    public IMainMenuCallback callback;

    public SpriteRenderer skinRender;
    public TMPro.TextMeshPro skinQuote;
   
	public override void Init()
	{
        base.Init();

        // Every instantiator except settings is used without a null check, so each must be
        // assigned before Init.
        buySkinButton = buySkinsButtonInstantiator.Init();
        giftButton = giftButtonInstantiator.Init();
        leaderboardButton = leaderboardButtonInstantiator.Init();
        achievementsButton = achievementsButtonInstantiator.Init();
        if (settingsButtonInstantiator != null)
        {
            settingsButton = settingsButtonInstantiator.Init();
        }
        skinsButton = skinsButtonInstantiator.Init();
        powersButton = powersButtonInstantiator.Init();

        
        randomButton.SetLocked(!GameStateManager.Instance.IsRandomModeUnlocked());
        // Fills the locked button's hint with the stage number that unlocks random mode.
        LocalizeText.SetLocalizedText(randomButton.lockHelp.target, "COMPLETE_STAGE_TO_UNLOCK", Constants.STAGE_TO_UNLOCK_RANDOM_MODE);

    }

    private IEnumerator ShowBonusButtons()
    {
        // The skins and powers buttons appear 0.15 s and then 0.05 s apart. Any highlight
        // animation still running from an earlier show is stopped.
        if (skinsButton != null)
        {
            yield return new WaitForSeconds(0.15f);
            skinsButton.Show();

            if (skinsButton.bgColorAnimation.IsPlayingAnim())
            {
                skinsButton.bgColorAnimation.StopAnimation();
            }
        }

        if (powersButton != null)
        {
            yield return new WaitForSeconds(0.05f);
            powersButton.Show();

            if (powersButton.bgColorAnimation.IsPlayingAnim())
            {
                powersButton.bgColorAnimation.StopAnimation();
            }
        }


        bool showingSkulls = false;
        bool showingGift = false;

        yield return new WaitForSeconds(0.1f);

        // The buy-skin button shows only when a skin can be bought, labelled with its cost.
        if (buySkinButton != null && SkinsManager.Instance.CanBuySkin())
        {
            buySkinButton.SetText(Constants.UNLOCK_SKIN_RANDOM_COST.ToString());
            buySkinButton.Show();
            showingSkulls = true;
        }

        // The gift button is offered only when the buy-skin button is not showing and gifts are
        // enabled. showingGift becomes true only if the gift button is animating after Show.
        if (!showingSkulls && GameStateManager.Instance.GiftsEnabled())
        {
            yield return new WaitForSeconds(0.15f);

            if (giftButton != null)
            {
                giftButton.Show();
                showingGift = giftButton.bgColorAnimation.IsPlayingAnim();
            }
        }

        // With neither bonus button on screen, one highlight is chosen: the skins button if a new
        // skin was unlocked, otherwise the powers button if PowerupsManager asks for it. Clearing
        // NewSkinUnlocked makes the skins highlight appear once per unlock.
        if (!showingGift && !showingSkulls)
        {
            GameStateInfo info = GameStateManager.Instance.GetGameInfo();
            if (info.NewSkinUnlocked)
            {
                skinsButton.bgColorAnimation.StartAnimation();
                info.NewSkinUnlocked = false;
            }
            else if(PowerupsManager.Instance.HighlightPowerups())
            {
                powersButton.bgColorAnimation.StartAnimation();
            }
        }

        VideoAdsController.Instance.RequestVideo();
    }

    /// <summary>
    /// Gift and buy-skin hide at once, then skins and powers follow 0.1 s apart.
    /// </summary>
    private IEnumerator HideBonusButtons()
    {
        if (giftButton != null)
        {
            giftButton.Hide();
        }

        if (buySkinButton != null)
        {
            buySkinButton.Hide();
        }

        if (skinsButton != null)
        {
            yield return new WaitForSeconds(0.1f);
            skinsButton.Hide();
        }

        if (powersButton != null)
        {
            yield return new WaitForSeconds(0.1f);
            powersButton.Hide();
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void ShowContent()
    {
		playButton.Show();
        
        if (creditsButton != null)
        {
            creditsButton.Show();
        }
        
		stagesButton.Show();
        // The lock is checked again on every show, since random mode may have been unlocked after
        // Init.
        randomButton.SetLocked(!GameStateManager.Instance.IsRandomModeUnlocked());
        randomButton.Show();
        
        if (leaderboardButton != null)
        {
            leaderboardButton.Show();
        }

        if (settingsButton != null)
        {
            settingsButton.Show();
        }

        if (achievementsButton != null)
        {
            achievementsButton.Show();
        }

        StartCoroutine(ShowBonusButtons());


        if (skinRender != null)
        {
            Skin selectedSkin = SkinsManager.Instance.GetSelectedSkin();
            // The sprite is assigned before its bounds are read, because the bounds depend on it.
            skinRender.sprite = selectedSkin.GetSprite();
            Vector3 pos = selectedSkin.positionOffset;
            // Keeps the skin's x and z offset but moves it down by half the sprite's height, then
            // scales everything by 0.1. A sprite 8 units tall gives a local y of -0.4.
            pos.y = -skinRender.bounds.size.y / 2f;
            skinRender.transform.localPosition = pos * 0.1f;
            LocalizeText.SetLocalizedText(skinQuote, selectedSkin.GetQuoteKey());
            skinQuote.color = Color.white;
        }

        if (images != null) images.gameObject.SetActive(true);

        // Builds the stage tiles if they have not been built yet.
        if (!StageController.Instance.tilesInitilized)
        {
            StageController.Instance.RefreshStage();
        }
    }

    public override void Hide()
    {
        base.Hide();

		playButton.Hide();
        if (creditsButton != null)
        {
            creditsButton.Hide();
        }

		stagesButton.Hide();
        randomButton.Hide();

        // Unity cannot start a coroutine on an inactive GameObject, and base.Hide has already
        // deactivated this one when the title had no hide delay. In that case every bonus button
        // is hidden at once.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(HideBonusButtons());
           
        }
        else
        {
            if (skinsButton != null)
            {
                skinsButton.Hide();
            }

            if (powersButton != null)
            {
                powersButton.Hide();
            }

            if (buySkinButton != null)
            {
                buySkinButton.Hide();
            }

            if (giftButton != null)
            {
                giftButton.Hide();
            }
        }

        if (leaderboardButton != null)
        {
            leaderboardButton.Hide();
        }

        if (settingsButton != null)
        {
            settingsButton.Hide();
        }

        if (achievementsButton != null)
        {
            achievementsButton.Hide();
        }

        if (images != null) images.gameObject.SetActive(false);
    }


	public override void Update()
	{
        // Nothing is polled while hidden, and pressed flags set then stay until the next
        // ReleaseButtons.
        if (!visible) return;

        // Either play button triggers the same callback.
        if (playButton.pressed || playButton2.pressed)
        {
            if (callback != null)
            {
                callback.OnButtonPlayPressed();
            }
			
		}

        if (creditsButton != null && creditsButton.pressed)
        {	
            if (callback != null)
            {
                AudioController.Instance.PlayMenuButtonPress();
                GameStateManager.Instance.ChangeStateTo(GameStateType.CREDITS);
            }
        }

        if (stagesButton.pressed)
        {
            if (callback != null)
            {
                callback.OnButton1Pressed();
            }
        }

        if (randomButton.pressed)
        {
            if (callback != null)
            {
                callback.OnButton2Pressed();
            }
        }

        // Bonus buttons react only while visible, so a press on a hidden one is ignored.
        if (skinsButton != null && skinsButton.visible && skinsButton.pressed)
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.SKINS_MENU);
        }

        if (powersButton != null && powersButton.visible && powersButton.pressed)
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.POWERS_MENU);
        }

        if (buySkinButton != null && buySkinButton.visible && buySkinButton.pressed)
        {
            MenusController.Instance.ShowSkinBonus(this, 0.75f, null);
        }

        if (giftButton != null && giftButton.visible && giftButton.pressed)
        {
            MenusController.Instance.ShowGiftMenu(this);
        }

        if (leaderboardButton != null && leaderboardButton.pressed)
        {
            if (callback != null)
            {
                AudioController.Instance.PlayMenuButtonPress();
                ServicesController.Instance.ShowLeaderboard();
            }
        }

        if (settingsButton != null && settingsButton.pressed)
        {
            if (callback != null)
            {
                AudioController.Instance.PlayMenuButtonPress();
                GameStateManager.Instance.ChangeStateTo(GameStateType.SETTINGS);
            }
        }

        if (achievementsButton != null && achievementsButton.pressed)
        {
            if (callback != null)
            {
                AudioController.Instance.PlayMenuButtonPress();
                AchievementController.Instance.ShowAchievements();
            }
        }
        // Clearing every flag at the end of the frame stops a press from firing again next frame.
        // Several presses in the same frame are all handled.
        ReleaseButtons();
	}

    public override void ReleaseButtons()
    {
        base.ReleaseButtons();

        playButton.pressed = false;
        playButton2.pressed = false;
        if (creditsButton != null)
        {
            creditsButton.pressed = false;
        }

        stagesButton.pressed = false;
        randomButton.pressed = false;

        if (skinsButton != null)
        {
            skinsButton.pressed = false;
        }

        if (powersButton != null)
        {
            powersButton.pressed = false;
        }

        if (leaderboardButton != null)
        {
            leaderboardButton.pressed = false;
        }

        if (settingsButton != null)
        {
            settingsButton.pressed = false;
        }

        if (achievementsButton != null)
        {
            achievementsButton.pressed = false;
        }

        if (buySkinButton != null)
        {
            buySkinButton.pressed = false;
        }

        if (giftButton != null)
        {
            giftButton.pressed = false;
        }
    }

    /// <summary>
    /// Shows or hides only the main play button, leaving the rest of the menu as it is.
    /// </summary>
    public void ShowPlay()
    {
        playButton.Show();
    }

    public void HidePlay()
    {
        playButton.Hide();
    }
}
