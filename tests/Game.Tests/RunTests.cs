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
            Assert.Contains("Score: " + game.Info.Score, game.Show());
            if (game.Die() == GameStateType.CONTINUE_MENU)
                game.Run("key Escape", "wait 3");
            Assert.Equal(GameStateType.GAME_OVER, game.Info.CurrentState);
            int score = game.Info.Score, coins = game.Info.TotalCoins;

            game.Start();
            Assert.Equal(score, GameStateManager.Instance.GetMainModeHighscore());
            Assert.Equal(coins, GameStateManager.Instance.GetTotalCoins());
        }
    }
}
