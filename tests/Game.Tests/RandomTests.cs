/*
 * Checks that random mode stays locked until the stage after STAGE_TO_UNLOCK_RANDOM_MODE is
 * unlocked, and that it then plays and keeps its own highscore apart from the main one. It also
 * checks that the stage-change item lays a bone path to the top, and that abandoning a change for
 * the main menu doesn't stop a later one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Random mode (issue 11).
public class RandomTests
{
    [Fact]
    public void RandomModeIsLockedUntilItsStageThenPlaysAndSavesItsHighscore()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click RandomButton", "wait 1");
            Assert.Equal(GameStateType.MAIN_MENU, game.Info.CurrentState);
            Assert.Contains("RandomLockText", game.Show());

            // Unlocking the stage after STAGE_TO_UNLOCK_RANDOM_MODE opens the mode. The restart
            // makes the menu read the saved flag.
            GameStatePrefs.SaveUnlocked(Constants.STAGE_TO_UNLOCK_RANDOM_MODE + 1, true);
            game.Start().ToMainMenu().Run("click RandomButton", "wait 1");
            Assert.Equal(GameMode.RANDOM, Constants.GAME_MODE);
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.Contains("ToComplete: Aleatorio", game.Show());
            Assert.True(game.Play(() => game.Info.Score > 0 && !game.Info.PlayingTutorial, 60));
            // Die may stop at the continue menu, and Escape then leads to game over.
            if (game.Die() == GameStateType.CONTINUE_MENU)
                game.Run("wait 2", "key Escape", "wait 3");
            Assert.Equal(GameStateType.GAME_OVER, game.Info.CurrentState);
            // The score goes to the random highscore only; the main highscore stays 0.
            Assert.Equal(game.Info.Score, GameStatePrefs.GetRandomHighscore());
            Assert.Equal(0, GameStatePrefs.GetMainHighscore());
        }
    }

    [Fact]
    public void ChangeStageItemLaysItsPathToTheTopAndAChangeLeftForTheMainMenuDoesNotBlockTheNext()
    {
        using (Game game = new Game())
        {
            GameStatePrefs.SaveUnlocked(Constants.STAGE_TO_UNLOCK_RANDOM_MODE + 1, true);
            game.Start().ToMainMenu().Run("click RandomButton", "wait 1");
            // Picks the first active change-stage item, or null while none is out.
            System.Func<ChangeStageCollectable> item = () => Object.FindObjectsOfType<ChangeStageCollectable>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
            Assert.True(game.Play(() => item() != null, 120));
            game.Run("wait 0.5");
            float x = item().transform.position.x;
            // Takes the highest active bone in the item's exact column and compares it with the
            // top of the camera view, to three decimals.
            float pathEnd = Object.FindObjectsOfType<BoneCollectable>()
                .Where(b => b.gameObject.activeInHierarchy && b.transform.position.x == x).Max(b => b.transform.position.y);
            Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y, pathEnd, 3);

            Assert.True(game.Play(Game.PlayerRises, 60));
            // Leave mid-rise through pause and back, then start random mode again. A later stage
            // change must still happen.
            game.Run("key P", "wait 0.5", "click BackButton", "wait 3", "click RandomButton", "wait 1");
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.True(game.Play(() => game.Info.CurrentStageInARow > 0, 120));
        }
    }
}
