/*
 * Plays a main-mode run until it scores, then checks the HUD and the item counts. It ends the run
 * and checks that the highscore and coins are saved across a restart. The second test checks that
 * the first stage's edge column stops the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A classic run from the main menu (issue 7).
public class RunTests
{
    [Fact]
    public void ClassicRunScoresDiesAndSavesHighscoreAndCoins()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            Assert.Equal(GameMode.MAIN, Constants.GAME_MODE);
            Assert.True(game.Play(() => game.Info.Score > 0 && !game.Info.PlayingTutorial, 60));
            // every item that stands on a column is counted once, so the counts hold the items to their limits
            Assert.DoesNotContain(Global.Instance.itemsToSpawn, item => item.currentCount < 0);
            Assert.Contains("Score: " + game.Info.Score, game.Show());
            // If the score allows a continue, Escape declines it and the run ends.
            if (game.Die() == GameStateType.CONTINUE_MENU)
                game.Run("key Escape", "wait 3");
            Assert.Equal(GameStateType.GAME_OVER, game.Info.CurrentState);
            int score = game.Info.Score, coins = game.Info.TotalCoins;

            // The restart reloads from prefs, so matching values show they were saved.
            game.Start();
            Assert.Equal(score, GameStateManager.Instance.GetMainModeHighscore());
            Assert.Equal(coins, GameStateManager.Instance.GetTotalCoins());
        }
    }

    [Fact]
    public void FirstStageKeepsThePlayerOnItsColumns()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            Assert.False(StageController.Instance.GetSelectedStageInfo().AllowPlayerOutOfBounds);
            // away from the tutorial's item, so that the columns stand still, to the last column
            PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
            bool itemOnTheLeft = Object.FindObjectsOfType<Collectable>().Any(c => c.gameObject.activeInHierarchy && c.transform.position.x < player.transform.position.x);
            // Hop away from the tutorial's item. Two hops reach the far column: the last one when
            // moving right, column 0 when moving left.
            string hop = itemOnTheLeft ? "key RightArrow" : "key LeftArrow";
            game.Run(hop, "wait 0.5", hop, "wait 0.5");
            System.Collections.Generic.List<Transform> columns = StageController.Instance.GetPlayerPositions();
            float edge = columns[itemOnTheLeft ? columns.Count - 1 : 0].position.x;
            Assert.Equal(edge, player.transform.position.x, 3);

            game.Run(hop);
            // A third hop must not carry the player more than 0.01 past the edge within half a
            // second. Comparing distances from x = 0 lets one check serve both edges. The tutorial
            // still running shows the item was not taken.
            Assert.False(game.RunUntil(() => Mathf.Abs(player.transform.position.x) > Mathf.Abs(edge) + 0.01f, 0.5f));
            Assert.True(game.Info.PlayingTutorial);
        }
    }
}
