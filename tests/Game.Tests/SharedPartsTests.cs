/*
 * Builds small pieces by hand inside a running game and checks each one alone: where a message
 * animation ends, what music resumes after a pause, the background column count on restart, and
 * the reusing pool's growth and shrinking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shared parts: message animations, music, background columns and the reusing pool (issue 27).
public class SharedPartsTests
{
    [Fact]
    public void LeftToRightMessageStopsAtTheRightEdge()
    {
        using (Game game = new Game())
        {
            AnimController anim = new GameObject("Message").AddComponent<AnimController>();
            anim.obj = anim.gameObject;
            anim.AnimateMessage(MsgAnimation.LeftToRight);
            game.Run("wait 5");
            // After five seconds the message rests at max_x and its iTween component is gone, so
            // the tween has finished.
            Assert.Equal(anim.max_x, anim.transform.position.x, 3);
            Assert.Null(anim.GetComponent<iTween>());
        }
    }

    [Fact]
    public void PausedMusicResumesOnlyWhatWasPlaying()
    {
        using (Game game = new Game())
        {
            // Four seconds into the run the intro has ended and the loop plays. Resuming must not
            // restart the intro.
            game.ToMainMenu().Run("key Return", "wait 4");
            AudioController audio = AudioController.Instance;
            AudioSource intro = audio.GetComponents<AudioSource>().First(s => s.clip == audio.musicGameIntro);
            AudioSource loop = audio.GetComponents<AudioSource>().First(s => s.clip == audio.GetCurrentMusicLoop());
            Assert.False(intro.isPlaying);
            Assert.True(loop.isPlaying);

            audio.PauseMusic();
            game.Run("wait 1");
            audio.ResumeMusic();
            Assert.False(intro.isPlaying);
            Assert.True(loop.isPlaying);
        }
    }

    [Fact]
    public void BackgroundColumnsKeepTheirCountOnRestart()
    {
        using (Game game = new Game())
        {
            game.ToMainMenu();
            TileArray stage = Object.FindObjectOfType<TileArray>();
            GameObject go = new GameObject("Background");
            // Built inactive so that its fields are set before Awake and OnEnable run on
            // activation.
            go.SetActive(false);
            TileArray columns = go.AddComponent<TileArray>();
            columns.isBackground = true;
            columns.tilePairPrefab = stage.tilePairPrefab;
            columns.tilePrefab = stage.tilePrefab;
            columns.currentSettings = stage.currentSettings;
            go.SetActive(true);
            game.Run("wait 1");
            int count = go.GetComponentsInChildren<TilePair>().Length;

            columns.Restart();
            // Two restarts in a row must leave the same number of pairs as the first build.
            columns.Restart();
            game.Run("wait 1");
            Assert.Equal(count, go.GetComponentsInChildren<TilePair>().Length);
        }
    }

    [Fact]
    public void ReusingPoolRecyclesItsObjectsAndShrinksToTheSizeAsked()
    {
        using (Game game = new Game())
        {
            GameObject prefab = new GameObject("Thing");
            prefab.AddComponent<PoolableBehaviour>();
            ReusablePool pool = new ReusablePool(prefab, 2);
            // A pool of 2 still hands out 5 objects.
            for (int i = 0; i < 5; i++)
                Assert.NotNull(pool.Get());

            pool = new ReusablePool(prefab, 6);
            GameObject[] used = { pool.Get(), pool.Get(), pool.Get() };
            // Three objects are out of a pool of 6. Shrinking to 1 must leave one object in all,
            // counting those in use and those pooled. Unity's == treats destroyed objects as null,
            // so destroyed ones drop out of the count.
            pool.SetMaxObjects(1);
            game.Run("wait 0.1");
            Assert.Equal(1, used.Count(o => o != null) + pool.PooledObjectsCount());
        }
    }
}
