/*
 * Plays to game over and checks what the game services manager recorded: the score submitted to
 * the main leaderboard, the bones achievement progress, and the leaderboard shown by the game-over
 * button.
 */
using System.Collections.Generic;
using Xunit;

// Game services: scores and achievements reported through the services stand-in (issue 17).
public class ServicesTests
{
    [Fact]
    public void RunToGameOverSubmitsTheScoreAndReportsBoneProgress()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            Assert.True(game.Play(() => game.Info.Score >= 5 && !game.Info.PlayingTutorial, 60));
            if (game.Die() == GameStateType.CONTINUE_MENU)
                game.Run("wait 2", "key Escape", "wait 3");
            // Three seconds for the reports to arrive after game over.
            game.Run("wait 3");
            UM_GameServiceManager services = UM_GameServiceManager.Instance;
            Assert.Contains(new KeyValuePair<string, long>(Constants.LEADERBOARD_ID_MAIN, game.Info.Score), services.SubmittedScores);
            // The progress equals the total score, to three decimals.
            Assert.Equal(game.Info.TotalScore, services.AchievementProgress[Constants.ACHIEVEMENT_COLLECT_BONES_100], 3);
            game.Run("click GameOverLeaderboardButton", "wait 1");
            Assert.Contains(Constants.LEADERBOARD_ID_MAIN, services.ShownLeaderboards);
        }
    }
}
