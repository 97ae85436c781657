/*
 * Drives the game over screen shown after a round. Init creates the optional buttons through their
 * instantiators. ShowContent fills in the score, best and completion panels, achievements, title
 * and music from GameStateManager's game info, then starts ShowButtons, which shows buttons in a
 * timed sequence and hands the bonus buttons to ShowBonusButtons. Update polls the buttons'
 * pressed flags each frame while the menu is visible and accepts input, forwards back, play and
 * retry to callback, shares or opens other screens directly, then clears every flag with
 * ReleaseButtons. Hide reverses the display, staggering the bonus buttons when the object is
 * active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameOverMenuController : MenuController
{
	public TextMeshAnimController labelScore;
	public TextMeshAnimController numScore;
	public StageController stageSelectorCtrl;

	public Button backButton;
	public Button playButton;
	public Button retryButton;

	/// <summary>
	/// Receives back, play and retry presses; while it is null those presses do nothing, and
	/// neither do the leaderboard and skins buttons.
	/// </summary>
	public IMainMenuCallback callback;
	public Button2 shareButton;

	public ButtonInstantiator leaderboardButtonInstantiator;
	private ButtonBase leaderboardButton;

	public ButtonInstantiator buySkinsButtonInstantiator;
	private ButtonBase buySkinButton;

	public ButtonInstantiator giftButtonInstantiator;
	private ButtonBase giftButton;

	public ButtonInstantiator skinsButtonInstantiator;
	/// <summary>
	/// skinsButton and powerupsButton are cast to Button2 because their bgColorAnimation is used
	/// for highlighting; the cast yields null for any other button type.
	/// </summary>
	private Button2 skinsButton;

	public ButtonInstantiator powerupsButtonInstantiator;
	private Button2 powerupsButton;

	public ColorAnimation highscoreAnim;
	public GameObject menuBest;
	public TMPro.TextMeshPro menuBestNum;
	public Button menuToComplete;
	public TextMeshAnimController menuToCompleteNum;
	public Button menuCompleted;
	public Button menuCompletedRight;

	public Transform images;

	public GameUnlocksController achievementCtrl;

#region Init

	private LocalizeText titleText;

	/// <summary>
	/// Passed by ref to Utils.SetTextNumber on every call, so a value can be kept between calls;
	/// each starts at -1.
	/// </summary>
	private float defaultFontSize_toComplete = -1f;
	private float defaultFontSize_bestNum = -1f;
	private float defaultFontSize_score = -1f;

	public override void Awake()
	{
		base.Awake();
		titleText = ((TextAndBg)title).text.GetComponent<LocalizeText>();
	}

	public override void Init()
	{
		base.Init();
		// Score labels stay hidden until ShowScoreInfo animates them in.
		labelScore.gameObject.SetActive(false);
		numScore.gameObject.SetActive(false);

		if (images != null)
		{
			images.gameObject.SetActive(false);
		}

		// Each instantiator creates its button here; ShowButtons and ShowBonusButtons show them
		// later.
		this.buySkinButton = buySkinsButtonInstantiator.Init();
		this.giftButton = giftButtonInstantiator.Init();
		this.leaderboardButton = leaderboardButtonInstantiator.Init();
		this.skinsButton = skinsButtonInstantiator.Init() as Button2;
		this.powerupsButton = powerupsButtonInstantiator.Init() as Button2;
	}

#endregion Init

#region Content

	/// <summary>
	/// The label follows the game mode: RANDOM, STAGE_WITH_NUM with the stage number, or CLASSIC
	/// for any other mode. The number animates in 0.2 seconds after the label.
	/// </summary>
	private void ShowScoreInfo(GameStateInfo gameInfo)
	{
		if (Constants.GAME_MODE == GameMode.RANDOM)		
		{
			LocalizeText.SetLocalizedText(labelScore.textMesh, "RANDOM");
		}
		else if (Constants.GAME_MODE == GameMode.STAGES)
		{
			LocalizeText.SetLocalizedText(labelScore.textMesh, "STAGE_WITH_NUM", gameInfo.StageNum);
		}
		else
		{
			LocalizeText.SetLocalizedText(labelScore.textMesh, "CLASSIC");
		}

		labelScore.gameObject.SetActive(true);
		numScore.gameObject.SetActive(true);
		Utils.SetTextNumber(numScore.textMesh, gameInfo.Score, 3, true, ref defaultFontSize_score);

		labelScore.AnimateMessage(MsgAnimation.LeftToMiddle);
		numScore.AnimateMessage(MsgAnimation.LeftToMiddle, 0.2f);
	}

	public override void ShowContent()
	{
		var achievementAnimDelay = 0f;
		var gameInfo = GameStateManager.Instance.GetGameInfo();

		ShowScoreInfo(gameInfo);

		// The value returned by ShowAchievements is added to the wait that ShowBonusButtons makes
		// before its second group of buttons.
		var showingAchievements = this.achievementCtrl.HasAchievementsToShow();
		if (showingAchievements)
		{
			this.achievementCtrl.gameObject.SetActive(true);
			achievementAnimDelay += this.achievementCtrl.ShowAchievements();
		}
		else
		{
			this.achievementCtrl.gameObject.SetActive(false);
		}

		var isHighscoreMode = Constants.GAME_SCORE_MODE == GameScoreMode.HIGHSCORE;

		var showLeft = false;
		var showRight = false;
		var showBest = false;
		var showToComplete = false;
		
		showBest = true;
		
		// The right-hand completed panel appears outside highscore mode once the best score has
		// reached the target, e.g. highscore 1200 against ScoreToComplete 1000.
		if (!isHighscoreMode && gameInfo.Highscore >= gameInfo.ScoreToComplete)
		{
			showRight = true;
		}

		if (showToComplete)
		{
			menuToComplete.Show();
		}

		menuCompleted.transform.parent.gameObject.SetActive(showLeft);
		if (showLeft)
		{
			menuCompleted.Show();
		}

		menuBest.SetActive(showBest);

		menuCompletedRight.transform.parent.gameObject.SetActive(showRight);
		if (showRight)
		{
			menuCompletedRight.Show();
		}

		// The best number is set only while the left completed panel is not visible.
		if (menuBestNum != null && !menuCompleted.visible)
		{
			menuBestNum.gameObject.SetActive(true);
			Utils.SetTextNumber(menuBestNum, gameInfo.Highscore, 4, true, ref defaultFontSize_bestNum);
		}		

		// A ScoreToComplete of int.MaxValue hides the target number and panel, and so does
		// showToComplete being false.
		if (!showToComplete || gameInfo.ScoreToComplete == int.MaxValue)
		{
			menuToCompleteNum.gameObject.SetActive(false);
			menuToComplete.Hide();
		}
		else if (menuToCompleteNum != null && menuToComplete.visible)
		{
			menuToCompleteNum.gameObject.SetActive(true);
			Utils.SetTextNumber(menuToCompleteNum.textMesh, gameInfo.ScoreToComplete, 4, true, ref defaultFontSize_toComplete);
		}

		// Title and sound follow the outcome in priority order: stage clear, then a beaten earlier
		// highscore, then a plain game over. Stage clear shows MAX_SCORE in random mode,
		// ALL_STAGES_CLEAR on the last stage, and STAGE_CLEAR otherwise.
		if (gameInfo.IsStageClear)
		{
			if (Constants.RANDOM_MODE)
			{
				titleText.SetText("MAX_SCORE");
			}
			else
			{
				if (StageController.Instance.IsLastStage())
				{
					titleText.SetText("ALL_STAGES_CLEAR");
				}
				else
				{
					titleText.SetText("STAGE_CLEAR");
				}
			}			

 			AudioController.Instance.PlayHighscoreSound();
 			// Music plays only when arriving straight from PLAYING or CONTINUE_MENU, not from any
 			// other previous state.
 			if (GameStateManager.Instance.PreviousGameState == GameStateType.PLAYING ||
				GameStateManager.Instance.PreviousGameState == GameStateType.CONTINUE_MENU)
			{
				AudioController.Instance.PlayStageClearMusic();
			}
			
			if (highscoreAnim != null)
			{	
				highscoreAnim.StartAnimation();
			}
		}
		else if (gameInfo.IsHighscore && gameInfo.PrevHighscore > 0)
		{
			titleText.SetText("HIGHSCORE");
			
			if (highscoreAnim != null)
			{
				highscoreAnim.StartAnimation();
			}
		}
		else
		{
			titleText.SetText("GAME_OVER");

			AudioController.Instance.PlayGameOverMusic();
			if (GameStateManager.Instance.PreviousGameState == GameStateType.PLAYING ||
				GameStateManager.Instance.PreviousGameState == GameStateType.CONTINUE_MENU)
			{
				AudioController.Instance.PlayGameOverSound();
			}
		}

		if (images != null)
		{
			// The images group shows only when the round was neither a highscore nor a stage
			// clear.
			images.gameObject.SetActive(!gameInfo.IsHighscore && !gameInfo.IsStageClear);
		}

		StartCoroutine(ShowButtons(0f, achievementAnimDelay));
	}

	/// <summary>
	/// Requests a video first. It then shows the skins and power-up buttons 0.05 s apart, stopping
	/// any highlight they were playing, and waits out the achievement animation. Finally it offers
	/// the skin purchase when SkinsManager allows one, or else the gift button when gifts are
	/// enabled.
	/// </summary>
	private IEnumerator ShowBonusButtons(float achievementsDelay)
	{
		VideoAdsController.Instance.RequestVideo();

		yield return new WaitForSeconds(0.05f);

		if (skinsButton != null)
		{
			skinsButton.Show();
			if (skinsButton.bgColorAnimation.IsPlayingAnim())
			{
				skinsButton.bgColorAnimation.StopAnimation();
			}
		}

		yield return new WaitForSeconds(0.05f);

		if (powerupsButton != null)
		{
			powerupsButton.Show();
			if (powerupsButton.bgColorAnimation.IsPlayingAnim())
			{
				powerupsButton.bgColorAnimation.StopAnimation();
			}
		}

		if (achievementsDelay > 0)
		{
			yield return new WaitForSeconds(achievementsDelay);
		}
				
		bool showingSkulls = false;
		bool showingGift = false;

		yield return new WaitForSeconds(0.05f);

		if (buySkinButton != null &&
			SkinsManager.Instance.CanBuySkin())
		{
			buySkinButton.SetText(Constants.UNLOCK_SKIN_RANDOM_COST.ToString());
			buySkinButton.Show();
			showingSkulls = true;
		}

		if (!showingSkulls &&
			GameStateManager.Instance.GiftsEnabled())
		{
			yield return new WaitForSeconds(0.05f);

			if (this.giftButton != null)
			{
				this.giftButton.Show();
				// A highlight already playing on the gift button counts as showing a gift, which
				// keeps the skins and power-up highlights below off.
				showingGift = this.giftButton.bgColorAnimation.IsPlayingAnim();
			}
		}

		// At most one highlight is started. A newly unlocked skin takes precedence over power-ups,
		// and NewSkinUnlocked is cleared so that skin is highlighted only once.
		if (!showingGift &&
			!showingSkulls)
		{
			var gameInfo = GameStateManager.Instance.GetGameInfo();
			if (gameInfo.NewSkinUnlocked)
			{	
				this.skinsButton.bgColorAnimation.StartAnimation();
				gameInfo.NewSkinUnlocked = false;
			}
			else if (PowerupsManager.Instance.HighlightPowerups())
			{
				this.powerupsButton.bgColorAnimation.StartAnimation();
			}
		}
	}

	private IEnumerator ShowButtons(float delay, float achievementsDelay)
	{
		// Clears pressed flags before any button appears, so a flag left over from earlier is not
		// acted on by Update.
		ReleaseButtons();
		yield return new WaitForSeconds(delay + 0.2f);

		backButton.Show();

		yield return new WaitForSeconds(0.1f);
		
		shareButton.Show();

		if (leaderboardButton != null &&
			Constants.GAME_MODE != GameMode.RANDOM)
		{
			leaderboardButton.Show();
		}

		// Started as its own coroutine, so the play button below does not wait for the bonus
		// buttons.
		StartCoroutine(ShowBonusButtons(achievementsDelay));

		yield return new WaitForSeconds(0.1f);

		var gameInfo = GameStateManager.Instance.GetGameInfo();
		// After a stage clear outside random mode the play button is removed; otherwise retry is
		// hidden and play is shown.
		if (gameInfo.IsStageClear && !Constants.RANDOM_MODE)
		{
			playButton.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			if (retryButton != null)
			{
				retryButton.transform.parent.gameObject.SetActive(false);
			}
			playButton.transform.parent.gameObject.SetActive(true);
			playButton.Show();
		}
	}
#endregion Content

#region Hide

	public override void Hide()
	{	
		base.Hide();

		labelScore.AnimateMessage(MsgAnimation.MiddleToRight, 0.1f);
		numScore.AnimateMessage(MsgAnimation.MiddleToRight, 0.2f);

		if (backButton != null)
		{
			backButton.Hide();
		}

		if (playButton != null)
		{
			playButton.Hide();
		}

		if (retryButton != null)
		{
			retryButton.Hide();
		}

		this.shareButton.Hide();

		if (this.leaderboardButton != null)
		{
			this.leaderboardButton.Hide();
		}

		// A coroutine cannot be started on an inactive GameObject, so when inactive the bonus
		// buttons are hidden at once instead of one after another.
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

			if (powerupsButton != null)
			{
				powerupsButton.Hide();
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

		if (highscoreAnim != null)
		{
			highscoreAnim.StopAnimation(0);
		}

		menuBest.SetActive(false);
		menuToComplete.Hide();
		menuCompleted.Hide();
		menuCompletedRight.Hide();
		menuToCompleteNum.gameObject.SetActive(false);
		
		if (this.images != null)
		{
			this.images.gameObject.SetActive(false);
		}
		this.achievementCtrl.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the gift and buy-skin buttons together, then the skins and power-up buttons, each 0.1
	/// s apart.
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

		if (powerupsButton != null)
		{
			yield return new WaitForSeconds(0.1f);
			powerupsButton.Hide();
		}
	}
#endregion

#region Input Handling

	public override void Update()
	{
		if (!visible || !allowInput)
		{
			return;
		}

		// Escape acts as back; Return acts as play only while play is visible and the stage was
		// not cleared.
		if (backButton.pressed || Input.GetKeyDown(KeyCode.Escape))
		{
			if (callback != null)
			{
				callback.OnButtonBackPressed();
			}
		}

		var gameInfo = GameStateManager.Instance.GetGameInfo();
		if (playButton.visible)
		{
			if (playButton.pressed ||
				(!gameInfo.IsStageClear && Input.GetKeyDown(KeyCode.Return)))
			{
				if (callback != null)
				{
					callback.OnButtonPlayPressed();
				}
			}
		}

		// Retry goes through the same play callback as the play button.
		if (retryButton != null &&
			retryButton.visible &&
			retryButton.pressed)
		{
			if (callback != null)
			{
				callback.OnButtonPlayPressed();
			}
		}

		if (shareButton != null &&
			shareButton.visible &&
			shareButton.pressed)
		{
			AudioController.Instance.PlayMenuButtonPress();

			var img = ScreenCapture.Instance.GetScreenshot(CaptureMethod.ReadPixels_Synch);
			// The highscore message is formatted with the score only; the ordinary message gets
			// both the score and the best score.
			if (gameInfo.IsHighscore)
			{				
				UM_ShareUtility.ShareMedia(Localization.GetText("SHARE_HIGHSCORE_TITLE"),
					string.Format(Localization.GetText("SHARE_HIGHSCORE_MSG"), gameInfo.Score), img);
			}
			else
			{
				UM_ShareUtility.ShareMedia(Localization.GetText("SHARE_SCORE_TITLE"),
					string.Format(Localization.GetText("SHARE_SCORE_MSG"), gameInfo.Score, gameInfo.Highscore), img);
			}
		}

		// Skin purchase and gift open their screens through MenusController, passing this menu.
		if (buySkinButton != null &&
			buySkinButton.visible &&
			buySkinButton.pressed)
		{
			MenusController.Instance.ShowSkinBonus(this, 0.75f);
		}

		if (giftButton != null &&
			giftButton.visible &&
			giftButton.pressed)
		{
			MenusController.Instance.ShowGiftMenu(this);
		}

		// Leaderboard and skins presses act only while callback is set, and their visibility is
		// not checked.
		if (leaderboardButton != null && 
			leaderboardButton.pressed)
		{
			if (this.callback != null)
			{
				AudioController.Instance.PlayMenuButtonPress();
				ServicesController.Instance.ShowLeaderboard();
			}
		}

		if (skinsButton != null && 
			skinsButton.pressed)
		{
			if (this.callback != null)
			{
				GameStateManager.Instance.ChangeStateTo(GameStateType.SKINS_MENU);
			}
		}

		if (powerupsButton != null && 
			powerupsButton.visible && 
			powerupsButton.pressed)
		{
			GameStateManager.Instance.ChangeStateTo(GameStateType.POWERS_MENU);
		}

		// Every flag is cleared after polling, so each press is handled in a single frame.
		this.ReleaseButtons();
	}

	/// <summary>
	/// Resets the pressed flag of each button this menu polls, checking the optional ones for null
	/// first.
	/// </summary>
	public override void ReleaseButtons()
	{
		base.ReleaseButtons();

		backButton.pressed = false;
		playButton.pressed = false;
		shareButton.pressed = false;
		if (buySkinButton != null)
		{
			buySkinButton.pressed = false;
		}
		if (giftButton != null)
		{
			giftButton.pressed = false;
		}
		if (leaderboardButton != null)
		{
			leaderboardButton.pressed = false;
		}
		if (retryButton != null)
		{
			retryButton.pressed = false;
		}
		if (skinsButton != null)
		{
			skinsButton.pressed = false;
		}
		if (powerupsButton != null)
		{
			powerupsButton.pressed = false;
		}
	}

#endregion
}
