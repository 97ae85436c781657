/*
 * Unlocks a skin with coins and checks that it stays selected and unlocked after a restart. The
 * second test checks that a menu without an unlock button shows the cost instead.
 */
using System.Linq;
using Xunit;

// Skins: unlock with coins and choose (issue 13).
public class SkinTests
{
    [Fact]
    public void SkinUnlockedWithCoinsAndSelectedStaysAfterARestart()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu();
            // One Control+Q per 150 coins of the unlock cost, so 1,500 takes ten presses. The zero
            // coins checked after the restart hold only when the cost divides by 150.
            for (int i = 0; i < Constants.UNLOCK_SKIN_COST / 150; i++)
                game.Run("key LeftControl+Q", "wait 0.1");
            game.Run("click SkinsButton", "wait 3", "click RightButton", "wait 1");
            Skin skin = SkinsManager.Instance.GetSkins().First(s => s.name == "Pirate");
            Assert.True(skin.IsLocked());
            // Twelve seconds for the unlock reward screen.
            game.Run("click UnlockButton", "wait 12");
            Assert.Contains("BonusTitle", game.Show());
            game.Run("key Escape", "wait 3", "key Return", "wait 2");
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);

            game.Start();
            skin = SkinsManager.Instance.GetSelectedSkin();
            Assert.Equal("Pirate", skin.name);
            Assert.False(skin.IsLocked());
            Assert.Equal(0, GameStateManager.Instance.GetTotalCoins());
        }
    }

    // A menu set up without an unlock button, as the class allows (issue 28).
    [Fact]
    public void MenuWithoutAnUnlockButtonShowsTheCostOfALockedSkin()
    {
        using (Game game = new Game())
        {
            SkinsMenuController menu = Scene.SkinsCtrl.menuCtrl;
            // Cleared before the menu opens, so the menu is set up without the button.
            menu.unlockSkinButton = null;
            game.ToMainMenu().Run("click SkinsButton", "wait 3", "click RightButton", "wait 1");
            Assert.True(menu.playButton.IsLocked());
            // The locked skin's cost is shown with a thousands separator.
            Assert.Contains("UnlockCost: 1,500", game.Show());
        }
    }
}
