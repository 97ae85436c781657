/*
 * Runs the in-game tutorial hints. At game start it picks a tutorial type from the selected stage
 * number, writes the matching localized help text and subscribes to the item spawner. For the
 * first coin tutorial since the last ResetState, it freezes the player and music until a coin
 * spawns; 0.75 s later it restores both, swaps the text and flashes the camera. Tutorial mode ends
 * on the first player collision or score event, or when the game stops, which also unsubscribes
 * from the spawner. Init must run first so gameInfo is set.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;

public class TutorialController : MonoBehaviour
{
    GameStateInfo gameInfo;
    ItemSpawner itemSpawner;
    /// <summary>
    /// Set back to true by ResetState and cleared by the first coin spawn, so the player freeze
    /// happens only once per reset.
    /// </summary>
    bool firstTimeCoinTutorial = true;

    public TextMeshPro mainHelpText;

	private static TutorialController _instance = null;
	public static TutorialController Instance
	{
		get
		{
            if (_instance == null)
            {
                // Found on the object tagged "PlayerController" and cached.
                _instance = GameObject.FindGameObjectWithTag("PlayerController").GetComponent<TutorialController>();
            }
			return _instance;
		}
	}

	public void Init()
    {
        gameInfo = GameStateManager.Instance.GetGameInfo();
    }

	void UpdateCurrentTutorialHelpText()
	{
		switch (gameInfo.CurrentTutorial)
		{
			case TutorialType.DEFAULT:
                // The movement hint depends on whether this is a mobile build.
                if (Constants.MOBILE_DEPLOY)
                {
                    LocalizeText.SetLocalizedText(mainHelpText, "HELP_MOV_MOBILE");
                }
                else
                {
                    LocalizeText.SetLocalizedText(mainHelpText, "HELP_MOV_ARROW_KEYS");
                }
				break;
			case TutorialType.LAVA:
				LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_LAVA");
				break;
			case TutorialType.COINS:
				LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_COINS_1");
				break;
			case TutorialType.PROJECTILES:
				LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_PROJECTILES");
				break;
			case TutorialType.MULTIPLIERS:
				LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_MULTIPLIERS");
				break;
			case TutorialType.LOSE_MULTIPLIERS:
				LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_LOSE_MULTIPLIER");
				break;
			default:
				break;
		}
	}

	TutorialType GetTutorialForSelectedStage()
	{
		// Outside LEVELS score mode every stage gets the default tutorial.
		if (Constants.GAME_SCORE_MODE != GameScoreMode.LEVELS)
		{
			return TutorialType.DEFAULT;
		}

		StageInfo stage = StageController.Instance.GetSelectedStageInfo();

		// Fixed stage numbers: 2 lava, 3 coins, 5 multipliers, 6 lose multipliers, 11 projectiles;
		// any other, such as 4, gets the default.
		if (stage.Num == 2)
		{
			return TutorialType.LAVA;
		}

		if (stage.Num == 3)
		{
			return TutorialType.COINS;
		}

		if (stage.Num == 5)
		{
			return TutorialType.MULTIPLIERS;
		}

		if (stage.Num == 6)
		{
			return TutorialType.LOSE_MULTIPLIERS;
		}

		if (stage.Num == 11)
		{
            return TutorialType.PROJECTILES;
		}

		return TutorialType.DEFAULT;
	}

    public void ResetState()
    {
        firstTimeCoinTutorial = true;
    }

    public void OnStartToPlay()
    {
        gameInfo.PlayingTutorial = true;
        gameInfo.CurrentTutorial = GetTutorialForSelectedStage();
        gameInfo.CurrentTutorialStep = 0;

		UpdateCurrentTutorialHelpText();

		if (gameInfo.CurrentTutorial == TutorialType.COINS && firstTimeCoinTutorial)
		{
			PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
            player.DisablePlayer();

            AudioController.Instance.DisableMusic();
		}

		itemSpawner = StageController.Instance.GetItemSpawner();
        // Subscribes on each start; OnStopGame removes the handler.
        itemSpawner.OnItemSpawned += OnItemSpawnedHandler;        
    }
        
    void OnItemSpawnedHandler(ItemSpawnInfo item)
    {
        // Only the first coin spawned in the coin tutorial triggers this; clearing the flag right
        // away stops later coins from starting more coroutines.
        if (gameInfo.PlayingTutorial && gameInfo.CurrentTutorial == TutorialType.COINS && item.type == CollectableType.COIN && firstTimeCoinTutorial)
        {
            StartCoroutine(EnablePlayerInCoinTutorial(0.75f));
            firstTimeCoinTutorial = false;
        }
    }

	IEnumerator EnablePlayerInCoinTutorial(float delay)
	{
		yield return new WaitForSeconds(delay);

		AudioController.Instance.EnableMusic();

		LocalizeText.SetLocalizedText(mainHelpText, "HELP_TUTORIAL_COINS_2");

		PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
        player.EnablePlayer();

		CameraController.Instance.Flash(0.2f, 0.5f);

        firstTimeCoinTutorial = false;
	}

    public void OnStopGame()
    {
        gameInfo.PlayingTutorial = false;

        if (itemSpawner != null)
        {
            itemSpawner.OnItemSpawned -= OnItemSpawnedHandler;
        }
    }

    public void OnGameStateEvent(GameStateType type, GameStateEventType ev, System.Object arg)
    {
        // Events are ignored once the tutorial has ended.
        if(!gameInfo.PlayingTutorial)
        {
            return;
        }

        // The first collision or score gain ends tutorial mode.
        if(ev == GameStateEventType.PLAYER_COLLISION)
        {
            gameInfo.PlayingTutorial = false;
        }
        else if(ev == GameStateEventType.ADD_SCORE)
        {
            gameInfo.PlayingTutorial = false;
        }
    }

    public void OnChangeStage()
    {
        
    }
}
