using System.Linq;
using Xunit;

// Powerups: buying with coins, and the helmet in a run (issue 12).
public class PowerupTests
{
    static Powerup Helmet()
    {
        return PowerupsManager.Instance.GetPowerups().First(p => p.type == PowerupType.HELMET);
    }

    [Fact]
    public void HelmetIsNotSoldWithTooFewCoins()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click PowersButton", "wait 3", "click BuyButton", "wait 1");
            Assert.Contains("¡No tienes suficientes monedas!", game.Show());
            Assert.Equal(0, Helmet().count);
            Assert.False(GameStatePrefs.GetPowerupBought());
        }
    }

    [Fact]
    public void BoughtHelmetTakesOneHitAndIsUsedUpByTheDeath()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key LeftControl+Q", "click PowersButton", "wait 3", "click BuyButton", "wait 1");
            Assert.Equal(150 - Helmet().cost, game.Info.TotalCoins);
            Assert.Equal(1, Helmet().count);
            Assert.True(GameStatePrefs.GetPowerupBought());

            game.Start().ToMainMenu();
            Assert.Equal(1, Helmet().count);
            game.Run("key Return", "wait 1");
            PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
            Assert.True(player.helmetSprite.gameObject.activeSelf);
            Assert.True(game.Play(() => !game.Info.PlayingTutorial, 60));
            Assert.True(game.RunUntil(() => !player.helmetSprite.gameObject.activeSelf, 60));
            game.Run("wait 2");
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.Equal(1, Helmet().count);

            int score = game.Info.Score;
            Assert.True(game.Play(() => game.Info.Score > score, 60));
            game.Die();
            Assert.Equal(0, Helmet().count);
        }
    }
}
