/*
 * Buys coin packs from the shop. An unpaid answer adds nothing and the menu still closes; a paid
 * answer adds the pack's coins and keeps them after a restart.
 */
using Xunit;

// The coin shop (issue 14): billing answers unpaid unless the test's own call says it pays.
public class ShopTests
{
    [Fact]
    public void UnpaidPurchaseAddsNoCoins()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click AddCoinsButton", "wait 3", "click BuyButton", "wait 2");
            Assert.Contains("purchase coins_500: not paid", game.Output);
            Assert.Equal(0, game.Info.TotalCoins);
            game.Run("key Escape", "wait 3");
            Assert.Contains("PlayButton", game.Show());
        }
    }

    [Fact]
    public void PaidPurchaseAddsThePacksCoinsForGood()
    {
        using (Game game = new Game())
        {
            // A static switch makes purchases answer as paid.
            UM_InAppPurchaseManager.TestPaysPurchases = true;
            game.ToMainMenu().Run("click AddCoinsButton", "wait 3", "click BuyButton 2", "wait 2");
            // The second pack gives 1500 coins.
            Assert.Equal(1500, game.Info.TotalCoins);
            game.Start();
            Assert.Equal(1500, GameStateManager.Instance.GetTotalCoins());
        }
    }
}
