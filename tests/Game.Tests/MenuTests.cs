/*
 * Checks HUD pieces that hide, fade or slide down during a run and come back afterwards. It also
 * checks that leaving the stage menu for the shop right after opening it leaves that menu hidden
 * and not taking input. The first test adds the on-play scripts to existing HUD objects at run
 * time and keeps their starting colour and position as baselines for after the run.
 */
using UnityEngine;
using Xunit;

// Menus and buttons that come and go (issue 28).
public class MenuTests
{
    [Fact]
    public void ButtonsAndPanelSetAsideInARunComeBackWhenItEnds()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu();
            // HUD objects (the HUD stays active out of a run) that make way while the player plays
            Button2 hidden = Scene.Hud.powerupsButton, faded = Scene.Hud.skinsButton;
            hidden.gameObject.AddComponent<HideButtonOnPlayScript>();
            // The renderer and buttonBg are in place before the fade script is added, since
            // AddComponent on an active object runs its Awake at once.
            faded.gameObject.AddComponent<MeshRenderer>();
            faded.buttonBg = faded.gameObject;
            faded.gameObject.AddComponent<FadeButtonOnPlayScript>();
            Transform panel = Scene.Hud.coinsIcon.transform;
            panel.gameObject.AddComponent<HideToBottomOnPlayScript>();
            Color text = faded.textMesh.color;
            Vector3 place = panel.position;

            game.Run("key Return", "wait 1");
            Assert.True(game.Play(() => !game.Info.PlayingTutorial, 60));
            // All three changes must show within a second after the tutorial ends.
            Assert.True(game.RunUntil(() => !hidden.visible && faded.textMesh.color.a < text.a && panel.position.y < place.y, 1));
            Assert.Equal(GameStateType.GAME_OVER, game.Die());
            game.Run("wait 2");
            Assert.True(hidden.visible);
            // Colour and position must return exactly, not just nearly.
            Assert.Equal(text, faded.textMesh.color);
            Assert.Equal(place, panel.position);
        }
    }

    [Fact]
    public void StageMenuLeftForTheShopRightAfterItShowsStaysHidden()
    {
        using (Game game = new Game())
        {
            // Only a tenth of a second passes between the two clicks. No error may be logged, and
            // the stage arrows must not remain on screen.
            game.ToMainMenu().Run("click StagesButton", "wait 0.1", "click AddCoinsButton", "wait 3");
            Assert.DoesNotContain("Error:", game.Output);
            Assert.DoesNotContain("LeftArrow", game.Show());

            // a menu with a title stays active while the title leaves
            game.Start().ToMainMenu();
            StageMenuController menu = Scene.Menus.GetComponentsInChildren<StageMenuController>(true)[0];
            TextMeshAnimController title = Scene.TextAnim("StagesTitle", menu.transform, "STAGES");
            // The title field has a more general type, so the text is set through a cast.
            menu.title = title.gameObject.AddComponent<TextAndBg>();
            ((TextAndBg)menu.title).text = title;
            game.Run("click StagesButton", "wait 0.5", "click AddCoinsButton", "wait 0.5");
            Assert.False(menu.backButton.visible);
            Assert.False(menu.allowInput);
        }
    }
}
