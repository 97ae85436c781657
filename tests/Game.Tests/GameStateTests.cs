/*
 * Drives the state manager singleton directly while a Game runs the scene, and checks each rule
 * through the state info, the saved prefs and the menu controllers that react to state changes.
 * Each test opens its own Game in a using block, so Dispose runs even when an assertion throws.
 * Several tests go to the main menu and press Return before calling the manager, so that a run has
 * started. The waits given to Run let transitions and timers advance before the assertions read
 * the result.
 */
using System;
using UnityEngine;
using Xunit;

// The state core's rules, with the game's own controllers as its observers.
public class GameStateTests
{
    /// <summary>
    /// Shortcut to the singleton. The getter is read on every use, so after game.Start() it returns
    /// whatever instance is current then.
    /// </summary>
    static GameStateManager Manager { get { return GameStateManager.Instance; } }

    [Fact]
    public void StateChangeStopsTheOldStatesObserversAndPlaysTheNew()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu();
            MainMenuController main = UnityEngine.Object.FindObjectOfType<MainMenuController>();
            Assert.True(main.visible);
            Manager.ChangeStateTo(GameStateType.SETTINGS);
            // One second lets the old state's menu finish hiding before its visibility is read.
            game.Run("wait 1");
            Assert.False(main.visible);
            Assert.True(UnityEngine.Object.FindObjectOfType<SettingsMenuController>().visible);
            // The manager records the state it left, which here is the main menu.
            Assert.Equal(GameStateType.MAIN_MENU, Manager.PreviousGameState);
        }
    }

    [Fact]
    public void MultiplierIsCappedAndDropsALevelAfterItsTime()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            // Asking for five above the cap clamps to MAX_MULTIPLIER instead of adding past it. At
            // the cap, no further multiplier item may spawn.
            Manager.AddScoreMultiplier(Constants.MAX_MULTIPLIER + 5);
            Assert.Equal(Constants.MAX_MULTIPLIER, Manager.GetScoreMultiplier());
            Assert.False(Manager.CanSpawnItem(CollectableType.SCORE_MULTIPLIER));
            Manager.AddScoreMultiplier(2);
            // Adding 2 at the cap leaves it capped. After one time-to-live plus half a second the
            // value reads 1, and at 1 the item that lowers the multiplier may no longer spawn.
            game.Run("wait " + (Constants.MULTIPLIERS_TIME_TO_LIVE + 0.5f));
            Assert.Equal(1, Manager.GetScoreMultiplier());
            Assert.False(Manager.CanSpawnItem(CollectableType.LOSE_MULTIPLIER));
        }
    }

    [Fact]
    public void ScorePastTheHighscoreRaisesTheHighscoreOnce()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            GameStateInfo info = game.Info;
            int events = 0;
            info.onHighscoreEvent += () => events++;
            // 3 then 4 gives 7, which is above the highscore, yet the event is counted once across
            // both adds. The total score in prefs grows by the same 7.
            Manager.AddScore(3, new CollectableInfo());
            Manager.AddScore(4, new CollectableInfo());
            Assert.Equal(7, info.Score);
            Assert.True(info.IsHighscore);
            Assert.Equal(1, events);
            Assert.Equal(7, GameStatePrefs.GetTotalScore());
        }
    }

    // The first death is the columns'; after a continue the columns wait for a score, so the game's death call stands in.
    [Fact]
    public void DeathGoesToContinueOnlyWithEnoughScoreAndContinuesLeft()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            // Die returns the state reached. The first death, with no score set, ends in game over
            // and is counted in the saved deaths.
            Assert.Equal(GameStateType.GAME_OVER, game.Die());
            Assert.Equal(1, GameStatePrefs.GetTotalDeaths());

            // Four seconds for the game-over screen, then Return starts a new run, which gets up
            // to three seconds to reach PLAYING.
            game.Run("wait 4", "key Return");
            Assert.True(game.RunUntil(() => game.Info.CurrentState == GameStateType.PLAYING, 3));
            // Exactly the minimum is enough, so the threshold is inclusive.
            game.Info.Score = Constants.MIN_SCORE_TO_CONTINUE;
            Assert.Equal(GameStateType.CONTINUE_MENU, game.Die());
            int score = game.Info.Score;
            // Each pass continues, checks that the score is kept, and dies again. Were the limit
            // 3, the deaths after continues 1 and 2 would go back to the continue menu and the
            // third would end the game.
            for (int i = 1; i <= Constants.CONTINUE_MAX_INAROW; i++)
            {
                Manager.ContinueGame(true);
                Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
                Assert.Equal(score, game.Info.Score);
                Manager.PlayerDeath();
                game.Run("wait 2");
                Assert.Equal(i < Constants.CONTINUE_MAX_INAROW ? GameStateType.CONTINUE_MENU : GameStateType.GAME_OVER, game.Info.CurrentState);
            }
        }
    }

    [Fact]
    public void PaidContinueCostsCoinsOncePerRun()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            // Three times the cheapest cost, so the first continue is affordable with coins to
            // spare.
            Manager.AddCoins(Constants.CONTINUE_MIN_COST * 3);
            game.Info.Score = Constants.MIN_SCORE_TO_CONTINUE;
            Assert.Equal(GameStateType.CONTINUE_MENU, game.Die());
            // The first continue of the run costs the minimum.
            Assert.Equal(Constants.CONTINUE_MIN_COST, Manager.GetContinueCost());
            int coins = Manager.GetTotalCoins();
            Manager.ContinueGame();
            Assert.Equal(coins - Constants.CONTINUE_MIN_COST, Manager.GetTotalCoins());
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);

            // After the second death, two minimum costs are still held, yet no buy is offered.
            // ContinueGame then leaves the state in the continue menu and takes no coins.
            Manager.PlayerDeath();
            game.Run("wait 2");
            Assert.False(Manager.CanBuyContinue());
            Manager.ContinueGame();
            Assert.Equal(GameStateType.CONTINUE_MENU, game.Info.CurrentState);
            Assert.Equal(coins - Constants.CONTINUE_MIN_COST, Manager.GetTotalCoins());
        }
    }

    [Fact]
    public void GiftWaitsItsTimeAfterTheLastOne()
    {
        using (Game game = new Game())
        {
            // With no gift taken yet, the gift is due. Consuming it makes it unavailable, and a
            // saved time one full interval in the past makes it due again.
            GiftState gift = Manager.GetGiftState();
            Assert.True(gift.IsGiftAvailable());
            gift.ConsumeGift();
            Assert.False(gift.IsGiftAvailable());
            GameStatePrefs.SaveLastGiftTime(DateTime.UtcNow.AddSeconds(-Constants.TIME_BETWEEN_GIFTS));
            Assert.True(gift.IsGiftAvailable());
        }
    }

    [Fact]
    public void CoinsSurviveARestart()
    {
        using (Game game = new Game())
        {
            // Coins don't go below zero: 40 minus 100 leaves 0, not -60. The next 40 is read back
            // after the restart.
            Manager.AddCoins(40);
            Manager.AddCoins(-100);
            Assert.Equal(0, Manager.GetTotalCoins());
            Manager.AddCoins(40);
            game.Start();
            Assert.Equal(40, Manager.GetTotalCoins());
        }
    }
}
