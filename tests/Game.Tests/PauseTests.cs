/*
 * Pauses a run and checks that neither the player nor any column moves under input. It then
 * resumes the run and finally goes back to the main menu from the pause menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Pause, resume and back to the main menu during a run (issue 8).
public class PauseTests
{
    /// <summary>
    /// Joins every tile's height, to three decimals, into one string, so two snapshots can be
    /// compared by value in a single assert.
    /// </summary>
    static string Columns()
    {
        return string.Join(" ", Object.FindObjectsOfType<Tile>().Select(t => t.transform.position.y.ToString("0.000")));
    }

    [Fact]
    public void PausedRunStandsStillThenResumesThenGoesBackToMainMenu()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("key Return", "wait 1");
            game.Play(() => !game.Info.PlayingTutorial, 60);
            game.Run("key P", "wait 1");
            Assert.True(TimeController.Instance.Paused);
            Assert.Contains("PauseTitle", game.Show());
            Vector3 player = PlayerController.Instance.GetPlayerInstance().transform.position;
            string columns = Columns();
            // A move key and two seconds while paused must leave the player and the columns where
            // they were.
            game.Run("key RightArrow", "wait 2");
            Assert.Equal(player, PlayerController.Instance.GetPlayerInstance().transform.position);
            Assert.Equal(columns, Columns());

            game.Run("key Return", "wait 4");
            Assert.False(TimeController.Instance.Paused);
            Assert.Equal(GameStateType.PLAYING, game.Info.CurrentState);
            Assert.DoesNotContain("PauseTitle", game.Show());

            // Pausing by the button and pressing Escape leaves the run for the main menu.
            game.Run("click PauseButton", "wait 1", "key Escape", "wait 2");
            Assert.Equal(GameStateType.MAIN_MENU, game.Info.CurrentState);
        }
    }
}
