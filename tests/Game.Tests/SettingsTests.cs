/*
 * Changes the language and mutes sound in settings, then checks that both take effect at once and
 * are kept after a restart.
 */
using Xunit;

// Settings: sound and language (issue 16).
public class SettingsTests
{
    [Fact]
    public void LanguageAndMutedSoundStayAfterARestart()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu().Run("click SettingsButton", "wait 2", "click NextLanguageButton", "wait 1");
            Assert.Contains("LanguageName: English", game.Show());
            // The sound button mutes effects only; music stays on, as the last assert checks.
            game.Run("click SoundButton", "wait 1", "key Escape", "wait 3");
            Assert.Contains("PlayButton: Play", game.Show());
            Assert.True(AudioController.Instance.MuteSfx);

            game.Start().ToMainMenu();
            string screen = game.Show();
            Assert.Contains("PlayButton: Play", screen);
            Assert.Contains("SettingsButton: Settings", screen);
            Assert.True(AudioController.Instance.MuteSfx);
            Assert.False(AudioController.Instance.MuteMusic);
        }
    }
}
