/*
 * Plays a run until the score is high enough to continue, pays for one continue and checks that
 * coins drop by its cost while state and score carry over, then dies again, declines with Escape
 * and checks the game-over screen and highscore.
 */
using Xunit;

// Continue and game over after a death (issue 9).
public class ContinueTests
{
    [Fact]
    public void PaidContinueKeepsTheScoreThenDecliningEndsInGameOver()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key LeftControl+Q", "wait 0.1", "key LeftControl+Q", "key Return", "wait 1");
            Assert.True(game.Play(() => game.Info.Score >= Constants.MIN_SCORE_TO_CONTINUE, 180));
            Assert.Equal(GameStateType.CONTINUE_MENU, game.Die());
            // The cost is read before paying so the coin drop after C can be checked against it.
            int score = game.Info.Score, coins = game.Info.TotalCoins, cost = GameStateManager.Instance.GetContinueCost();
            game.Run("wait 2");
            Assert.Contains("YesButton", game.Show());

            game.Run("key C", "wait 1");
            Assert.Equal(coins - cost, game.Info.TotalCoins);
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.Equal(score, game.Info.Score);

            Assert.True(game.Play(() => game.Info.Score > score, 60));
            Assert.Equal(GameStateType.CONTINUE_MENU, game.Die());
            game.Run("wait 2", "key Escape", "wait 5");
            Assert.Equal(GameStateType.GAME_OVER, game.Info.CurrentState);
            string screen = game.Show();
            Assert.Contains(game.Info.Score.ToString(), screen);
            // Each Game works on a fresh temp data folder, so this run's final score has to become
            // the main highscore.
            Assert.Equal(game.Info.Score, GameStatePrefs.GetMainHighscore());
        }
    }
}
