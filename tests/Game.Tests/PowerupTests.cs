/*
 * Covers buying powerups: a refusal with too few coins, rebuilding the equipment slider, the
 * helmet's hit and use, and a jetpack bought twice in one run. Several tests press Control+Q
 * before buying. The start test shows that key leaves 150 coins, and the helmet's cost is taken
 * from that amount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Powerups: buying with coins, and the helmet in a run (issue 12).
public class PowerupTests
{
    /// <summary>
    /// First throws if no helmet is in the list, which fails the test at the call.
    /// </summary>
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
            // A refused buy must change neither the count nor the saved bought flag.
            Assert.Equal(0, Helmet().count);
            Assert.False(GameStatePrefs.GetPowerupBought());
        }
    }

    // The equipment screen makes its items again after a buy (issue 28).
    [Fact]
    public void ItemsMadeAgainAfterABuyStandOnceWhereTheyStood()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key LeftControl+Q", "click PowersButton", "wait 3", "click BuyButton", "wait 1");
            SliderMultipleController slider = Object.FindObjectOfType<SliderMultipleController>();
            Vector3[] places = slider.GetComponentsInChildren<SliderMultipleItem>().Select(i => i.transform.position).ToArray();
            // Init rebuilds the items from the same list. After a tenth of a second the positions
            // must match the old ones element by element, so an extra item or a moved one fails.
            slider.Init(new List<IItemToBuy>(PowerupsManager.Instance.GetPowerups()));
            game.Run("wait 0.1");
            Assert.Equal(places, slider.GetComponentsInChildren<SliderMultipleItem>().Select(i => i.transform.position).ToArray());
        }
    }

    [Fact]
    public void BoughtHelmetTakesOneHitAndIsUsedUpByTheDeath()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key LeftControl+Q", "click PowersButton", "wait 3", "click BuyButton", "wait 1");
            // The balance is the 150 coins from Control+Q less the helmet's cost.
            Assert.Equal(150 - Helmet().cost, game.Info.TotalCoins);
            Assert.Equal(1, Helmet().count);
            Assert.True(GameStatePrefs.GetPowerupBought());

            // The bought helmet survives a restart and shows on the player when a run starts.
            game.Start().ToMainMenu();
            Assert.Equal(1, Helmet().count);
            game.Run("key Return", "wait 1");
            PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
            Assert.True(player.helmetSprite.gameObject.activeSelf);
            Assert.True(game.Play(() => !game.Info.PlayingTutorial, 60));
            // The helmet sprite turning off marks the hit it took. Two seconds later the run is
            // still on and the count is still 1, so the hit alone doesn't spend it.
            Assert.True(game.RunUntil(() => !player.helmetSprite.gameObject.activeSelf, 60));
            game.Run("wait 2");
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.Equal(1, Helmet().count);

            int score = game.Info.Score;
            // Score once more, then die: the death is what brings the count to 0.
            Assert.True(game.Play(() => game.Info.Score > score, 60));
            game.Die();
            Assert.Equal(0, Helmet().count);
        }
    }

    [Fact]
    public void SecondJetpackFliesAfterTheFirstFlightEnded()
    {
        using (Game game = new Game())
        {
            // Two presses give 300 coins, and stage 2 must be reached within 180 seconds.
            game.ToMainMenu().Run("key LeftControl+Q", "wait 0.1", "key LeftControl+Q", "click StagesButton", "wait 3", "key Return", "wait 1");
            Assert.True(game.Play(() => game.Info.StageNum == 2, 180));
            // U, BuyButton 4 and Play buy and use a jetpack mid-run, after which the flying
            // animation is on.
            game.Run("wait 3", "key U", "wait 2", "click BuyButton 4", "wait 1", "click PlayButton", "wait 1");
            PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
            Assert.True(player.flyingAnimation.enabled);
            // the second stage lets the player leave its columns: off the edge the jetpack is used
            for (int i = 0; i < 10 && !player.IsOnAir(); i++)
                game.Run("key LeftArrow", "wait 0.3");
            // At most ten hops are tried, and the assert fails if none of them leaves the ground.
            Assert.True(player.IsOnAir());
            // Moving right ends the flight, and the flying animation switches off with it.
            game.Run("key RightArrow", "wait 0.5");
            Assert.False(player.flyingAnimation.enabled);

            // A second buy, made after the first flight ended, must fly again.
            game.Run("key U", "wait 2", "click BuyButton 4", "wait 1", "click PlayButton", "wait 1");
            Assert.True(player.flyingAnimation.enabled);
        }
    }
}
