/*
 * Plays stages mode to the second stage and checks that the unlock is saved and shown in the
 * selector after a restart, and that the locked third stage can't be started. The second test
 * checks that a stage change abandoned for the main menu doesn't block the next one.
 */
using Xunit;

// Stages mode: the stage selector and moving on to the next stage (issue 10).
public class StageTests
{
    [Fact]
    public void ReachingTheScoreToCompleteUnlocksTheNextStageForGood()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click StagesButton", "wait 3", "key Return", "wait 1");
            Assert.Equal(GameMode.STAGES, Constants.GAME_MODE);
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            // Reaching stage 2 within 180 seconds saves it as unlocked at once.
            Assert.True(game.Play(() => game.Info.StageNum == 2, 180));
            Assert.True(GameStatePrefs.GetUnlocked(2));

            // Left then right in the selector lands on stage 2.
            game.Start().ToMainMenu().Run("click StagesButton", "wait 3", "key LeftArrow", "wait 1", "key RightArrow", "wait 2");
            Assert.Equal(2, StageController.Instance.SelectedStageNum);
            string screen = game.Show();
            Assert.DoesNotContain("StageLocked", screen);
            Assert.Contains("PlayButton", screen);

            game.Run("key RightArrow", "wait 2");
            Assert.Equal(3, StageController.Instance.SelectedStageNum);
            Assert.Contains("StageLocked", game.Show());
            // Return on a locked stage keeps the selector open.
            game.Run("key Return", "wait 2");
            Assert.Equal(GameStateType.STAGE_SELECTOR, game.Info.CurrentState);
        }
    }

    [Fact]
    public void StageChangeLeftForTheMainMenuDoesNotBlockTheNextOne()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click StagesButton", "wait 3", "key Return", "wait 1");
            // Leave while the player rises, through pause and back.
            Assert.True(game.Play(Game.PlayerRises, 180));
            game.Run("key P", "wait 0.5", "click BackButton", "wait 3");
            Assert.Equal(GameStateType.MAIN_MENU, game.Info.CurrentState);

            game.Run("click StagesButton", "wait 3", "key Return", "wait 1");
            Assert.True(game.Play(() => game.Info.StageNum == 2, 180));
            // the new stage's items are counted from zero, whatever the old stage's items were
            Assert.DoesNotContain(Global.Instance.itemsToSpawn, item => item.currentCount < 0);
        }
    }
}
