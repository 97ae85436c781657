/*
 * Keeps the in-game HUD in step with the shared game-state info by polling it every frame while
 * visible. Score, coin total, multiplier, stage target and highscore are redrawn only when they
 * differ from the values last cached in this component. Show and Hide switch the HUD camera and
 * the visible flag. Init must run before Update so the info reference is set. A lazily found
 * singleton lets other code reach the floating multiplier and message texts, which are looked up
 * by name on first use.
 */
using UnityEngine;

public class HudController : MonoBehaviour
{
	public TextAnimController labelScore;
	public TextMeshAnimController numScore;
	public TextMeshAnimController numTotalCoins;	
	public GameObject coinsIcon;
	public TextMeshAnimController numMultiplier;	
	public TextAnimController labelHighscore;
	public TextMeshAnimController numHighscore;
	public TextMeshAnimController numToComplete;
	public Button pauseButton;
	public ButtonOnOff soundButton;
	public Button2 powerupsButton;
	public Button2 skinsButton;
    public Camera hudCamera;
	public bool visible;

	GameStateInfo info;
	/// <summary>
	/// These start at -1 so the first visible Update sees a difference and draws the numbers.
	/// </summary>
	int score = -1;
	int totalCoins = -1;
	int multiplier;
	int highscore = -1;
	int scoreToComplete;
	public Transform help;

    public ColorAnimation highscoreAnim;

	/// <summary>
	/// Passed by ref to Utils.SetTextNumber; defaultFontSize_numToComplete is filled from the text
	/// mesh on the first Show.
	/// </summary>
	float defaultFontSize_highscore;
	float defaultFontSize_score;
	float defaultFontSize_numToComplete;
    
	public delegate void BackToMainHandler();
	public event BackToMainHandler onBackToMainEvent;

    TextMeshAnimator xMultiplierMessage;
    TextMeshAnimator xHudMessage;

    private static HudController _instance = null;
	public static HudController Instance
	{
		get
		{
			if (_instance == null)
            {
                // Found by the "HUD" tag on first access and cached.
                _instance = GameObject.FindGameObjectWithTag("HUD").GetComponent<HudController>();
            }			

			return _instance;
		}
	}

	public void Init()
	{
		// Show and Hide only act on a change, so the flag is flipped first to make the chosen one
		// actually apply the camera state.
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

		info = GameStateManager.Instance.GetGameInfo();
	}

	void Update()
	{
		if (!visible)
		{
			return;
		}
		
		if (powerupsButton != null)
		{
			// Stops the powerups button's pulse once real play starts outside the tutorial.
			if (info.CurrentState == GameStateType.PLAYING && !info.PlayingTutorial &&  powerupsButton.bgColorAnimation.IsPlayingAnim())
			{
				powerupsButton.bgColorAnimation.StopAnimation();
			}
		}

		if (score != info.Score)
		{
			Utils.SetTextNumber(numScore.textMesh, info.Score, 4, false, ref defaultFontSize_score);
			score = info.Score;
		}

		if (totalCoins != info.TotalCoins)
		{
			numTotalCoins.SetText(Utils.NumToString(info.TotalCoins));

			totalCoins = info.TotalCoins;
		}
		
		// A multiplier of 1 or less clears the label; 3 shows "x3".
		if (multiplier != GameStateManager.Instance.GetScoreMultiplier())
		{
			multiplier = GameStateManager.Instance.GetScoreMultiplier();

			if (multiplier <= 1)
			{
				numMultiplier.SetText(string.Empty);
			}
			else
			{
				numMultiplier.SetText("x" + Utils.NumToString(multiplier));
			}
		}

		// In stage mode, a ScoreToComplete of int.MaxValue switches the target counter off; in
		// every other case it stays active.
		bool useScoreToComplete = !(Constants.GAME_MODE == GameMode.STAGES && info.ScoreToComplete == int.MaxValue);

        if (!useScoreToComplete && numToComplete.gameObject.activeSelf)
        {
            numToComplete.gameObject.SetActive(false);
        }
        else if(useScoreToComplete && !numToComplete.gameObject.activeSelf)
        {
            numToComplete.gameObject.SetActive(true);
        }

		if (useScoreToComplete)
		{
			// Only in stage mode does Update write the target number, at full font size, and only
			// when the target has changed.
			if (Constants.GAME_MODE == GameMode.STAGES && scoreToComplete != info.ScoreToComplete)
			{
				numToComplete.SetText(info.ScoreToComplete.ToString());
				numToComplete.textMesh.fontSize = defaultFontSize_numToComplete;

				scoreToComplete = info.ScoreToComplete;
			}
		}

		// Shows the larger of score and stored highscore, so the display climbs with the score.
		// Example: stored 500, score 520 shows 520 and starts the pulse because 500 > 0.
		if (highscore != info.Highscore || highscore < info.Score)
		{
			highscore = Mathf.Max(info.Score, info.Highscore);
			Utils.SetTextNumber(numHighscore.textMesh, highscore, 4, true, ref defaultFontSize_highscore);

            bool needHighscoreAnim = info.Highscore > 0 && info.Highscore < info.Score &&
                                    highscoreAnim != null && !highscoreAnim.IsPlayingAnim();
            if (needHighscoreAnim)
			{
				highscoreAnim.StartAnimation();
			}
		}
		else if(highscoreAnim != null && highscoreAnim.IsPlayingAnim() && info.Highscore >= info.Score)
		{
			highscoreAnim.StopAnimation();
		}

		if (info.PlayingTutorial && !help.gameObject.activeInHierarchy)
		{
			help.gameObject.SetActive(true);
		}
		else if (!info.PlayingTutorial && help.gameObject.activeInHierarchy)
		{
			help.gameObject.SetActive(false);
		}

        if (soundButton != null && soundButton.visible && soundButton.pressed)
        {
            // One sound toggle mutes or unmutes both effects and music.
            AudioController.Instance.SetMuteSfx(!soundButton.on);
            AudioController.Instance.SetMuteMusic(!soundButton.on);
        }

		// Clearing the pressed flag each frame makes a single press act only once.
		ReleaseButtons();
    }

    void ReleaseButtons()
    {
        if(soundButton != null)
        {
            soundButton.pressed = false;
        }
    }

	public void Show()
	{
		if (!visible)
		{
			// A local lookup is used because Init calls Show before it assigns the info field.
			GameStateInfo info = GameStateManager.Instance.GetGameInfo();

            hudCamera.enabled = true;
			visible = true;

			if (soundButton != null)
			{
				soundButton.pressed = false;
				soundButton.SetState(!AudioController.Instance.MuteSfx);
			}

			// Captured once, before any 0.75 scaling, so later shrinks always start from the
			// original size.
			if (defaultFontSize_numToComplete <= 0)
			{
                defaultFontSize_numToComplete = numToComplete.textMesh.fontSize;
			}

			if (Constants.GAME_MODE == GameMode.RANDOM)
			{
				LocalizeText.SetLocalizedText(numToComplete.textMesh, "RANDOM");
                numToComplete.textMesh.fontSize = defaultFontSize_numToComplete * 0.75f;
			}
			else if (Constants.GAME_MODE == GameMode.STAGES)
			{
				LocalizeText.SetLocalizedText(numToComplete.textMesh, "STAGE_WITH_NUM", info.StageNum);
                numToComplete.textMesh.fontSize = defaultFontSize_numToComplete * 0.75f;
			}
			else
			{				
				numToComplete.SetText(info.ScoreToComplete.ToString());
				numToComplete.textMesh.fontSize = defaultFontSize_numToComplete;
			}

			bool tutorialGaming = false;
						
			if (powerupsButton != null)
			{
				// When powerups are disabled the button is hidden; otherwise it pulses only while
				// some powerup can be bought.
				if (!Constants.SHOW_POWERUPS)
				{
					powerupsButton.gameObject.SetActive(false);
				}				
				else if (PowerupsManager.Instance.CanBuyAnyPowerup() && !tutorialGaming)
				{
					powerupsButton.bgColorAnimation.StartAnimation();
				}
				else if (powerupsButton.bgColorAnimation.IsPlayingAnim())
				{
					powerupsButton.bgColorAnimation.StopAnimation();
				}
			}
		}
	}

    public void Hide()
    {		
		if (visible)
		{
            hudCamera.enabled = false;
			visible = false;

			// Hiding also stops the highscore pulse so it does not stay running while the HUD is
			// off.
			if (highscoreAnim != null && highscoreAnim.IsPlayingAnim())
			{
				highscoreAnim.StopAnimation();
			}
		}
    }

	public void OnPlayGame()
	{
	}

	public void OnStopGame()
	{
	}

	public void OnAddScore(int score)
	{
	}

    public void ShowMultiplierMessage(string msg)
    {
        if (xMultiplierMessage == null)
        {
            // Looked up by object name on first use; an object named "XMultiplierText" must exist
            // by then.
            xMultiplierMessage = GameObject.Find("XMultiplierText").GetComponent<TextMeshAnimator>();
        }
		xMultiplierMessage.ScaleIn(msg, 0);
    }

    public void ShowMessage(string msg, Color color, float delay = 0, float time = 0.75f, float fadeTime = 0.75f, float scaleTo = 1f)
    {
        if (xHudMessage == null)
        {
            xHudMessage = GameObject.Find("XHudText").GetComponent<TextMeshAnimator>();
        }

        // The animator is shared with ShowLocalizedMessage, which resets these values, so each
        // call sets all of them again.
        xHudMessage.time = time;
        xHudMessage.fadeTime = fadeTime;
        xHudMessage.fontColor = color;
        xHudMessage.scaleTo = scaleTo;

		xHudMessage.ScaleIn(msg, delay);
    }

    public void ShowLocalizedMessage(string msgKey, Color color, float delay, params object[] msgArgs)
    {
        if (xHudMessage == null)
        {
            xHudMessage = GameObject.Find("XHudText").GetComponent<TextMeshAnimator>();
        }

        // Localized messages always use the default 0.75 s timings and no scaling.
        xHudMessage.time = 0.75f;
        xHudMessage.fadeTime = 0.75f;
        xHudMessage.fontColor = color;
        xHudMessage.scaleTo = 1f;
		LocalizeText.SetLocalizedText(xHudMessage.text, msgKey, msgArgs);

        xHudMessage.ScaleIn(delay);
    }
    
}
