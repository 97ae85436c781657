/*
 * Presses Control+Q for 150 coins, restarts, and checks that the main menu shows the saved 150 and
 * the play button.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLeadsToMainMenuWithSavedCoins()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key LeftControl+Q", "wait 1");
            Assert.Equal(150, GameStatePrefs.GetTotalCoins());
            game.Start().ToMainMenu();
            string screen = game.Show();
            Assert.Contains("150", screen);
            Assert.Contains("PlayButton", screen);
        }
    }
}
