using System;
using System.Linq;
using Xunit;

// The gift (issue 15).
public class GiftTests
{
    // coins, powerups and unlocked skins: what a gift can give
    static int Owned()
    {
        // Any gift raises this sum, whatever form it takes.
        return GameStateManager.Instance.GetTotalCoins() + PowerupsManager.Instance.GetPowerups().Sum(p => p.count)
            + SkinsManager.Instance.GetSkins().Count(s => !s.IsLocked());
    }

    [Fact]
    public void DueGiftIsSavedAndTheNextWaitsItsTime()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu();
            int owned = Owned();
            GiftState gift = GameStateManager.Instance.GetGiftState();
            Assert.True(gift.IsGiftAvailable());
            // The first gift is given without a rewarded video.
            game.Run("click GiftButton", "wait 12");
            Assert.Contains("BonusTitle", game.Show());
            Assert.DoesNotContain("rewarded video shown", game.Output);
            game.Run("key Escape", "wait 3");
            Assert.Contains("GiftButton", game.Show());

            // The restart reuses the data folder, so the gift must have been saved.
            game.Start().ToMainMenu();
            Assert.True(Owned() > owned);
            Assert.False(gift.IsGiftAvailable());
            // no gift due and no video had yet (the first is asked for 12 s after the start): no gift button till the next visit
            Assert.DoesNotContain("GiftButton", game.Show());
            // After the player leaves the main menu and comes back, the button returns, and this
            // gift goes through a video.
            game.Run("wait 5", "click SettingsButton", "wait 2", "key Escape", "wait 3", "click GiftButton", "wait 1");
            Assert.Contains("rewarded video shown", game.Output);
            GameStatePrefs.SaveLastGiftTime(DateTime.UtcNow.AddSeconds(-Constants.TIME_BETWEEN_GIFTS));
            Assert.True(gift.IsGiftAvailable());
        }
    }
}
