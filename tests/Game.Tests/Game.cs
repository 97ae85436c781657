// Drives the program as its user does: the start's scene and commands, on a fresh temp --data folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    /// <summary>
    /// Each Game gets its own data folder, so saved prefs never leak from one test into another.
    /// Dispose deletes the folder.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game()
    {
        // All output is captured, so Dispose can fail any test that logged an error.
        Console.SetOut(output);
        Start();
    }

    // A start of the program, as a new process would make it: the game's static events are unset.
    public Game Start()
    {
        // Static event fields still hold handlers from the previous start, so they are cleared.
        // Open generic types are skipped because their static fields can't be set. Const and
        // readonly fields are skipped too.
        foreach (Assembly asm in new[] { typeof(GameStateManager).Assembly, typeof(EngineHost).Assembly })
            foreach (Type t in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, null);
        UM_ShareUtility.Shares.Clear();
        UM_InAppPurchaseManager.TestPaysPurchases = false;
        Host.Start(Data, 1);
        return this;
    }

    public Game Run(params string[] commands)
    {
        foreach (string c in commands)
            Host.Run(c);
        return this;
    }

    // Frames until the condition holds; false when it didn't within the time.
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        // The condition is checked before each frame and once more after the time runs out, so the
        // last frame counts.
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition())
                return true;
            Host.Frames(1);
        }
        return condition();
    }

    // Frames until the run ends: once the tutorial is over, the player standing still is killed by a shutting column.
    public GameStateType Die()
    {
        Assert.True(Play(() => !Info.PlayingTutorial, 60));
        Assert.True(RunUntil(() => Info.CurrentState != GameStateType.PLAYING, 60));
        return Info.CurrentState;
    }

    // The player rises off the columns only when the stage changes.
    public static bool PlayerRises()
    {
        PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
        return player != null && player.transform.position.y > 1;
    }

    // Plays as a user would until the condition holds: every few frames the player hops toward an item
    // on a column that won't shut this time (the columns stand still in the tutorial and while they
    // wait for a score), else toward the nearest such column, never into one that will shut.
    public bool Play(Func<bool> condition, float seconds)
    {
        // The player hops once every 5 frames, so the time steps in 5-frame units.
        for (float t = 0; t < seconds; t += 5 * EngineHost.FrameTime)
        {
            if (condition())
                return true;
            Hop();
            Host.Frames(5);
        }
        return condition();
    }

    void Hop()
    {
        PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
        if (player == null || Info.CurrentState != GameStateType.PLAYING)
            return;
        var columns = UnityEngine.Object.FindObjectsOfType<TilePair>().Where(p => !p.closed && !p.isBackground)
            .OrderBy(p => p.transform.position.x).ToList();
        if (columns.Count == 0)
            return;
        // A column can be passed only if the gap between its floor and the bottom of its top tile
        // is more than the player's height plus 20%.
        float height = player.GetComponent<BoxCollider>().bounds.size.y * 1.2f;
        Func<int, float> gap = i =>
        {
            Tile top = columns[i].GetComponentsInChildren<Tile>().FirstOrDefault(x => x.isTopTile);
            // A column with no top tile never blocks.
            return top == null ? float.MaxValue : top.GetComponent<BoxCollider>().bounds.min.y - columns[i].GetFloorPosition().position.y;
        };
        Func<float, int> nearest = x => Enumerable.Range(0, columns.Count)
            .OrderBy(i => Mathf.Abs(columns[i].transform.position.x - x)).First();
        int here = nearest(player.transform.position.x);
        // The open columns with the smallest separation are taken as the ones about to shut.
        float shuts = columns.Min(c => c.separation);
        // While the columns stand still, separation is ignored.
        bool still = Info.PlayingTutorial || Info.WaitingForScore;
        Func<int, bool> safe = i => gap(i) > height && (still || columns[i].separation > shuts);
        int[] safeColumns = Enumerable.Range(0, columns.Count).Where(safe).ToArray();
        if (safeColumns.Length == 0)
            return;
        int[] items = UnityEngine.Object.FindObjectsOfType<Collectable>().Where(c => c.gameObject.activeInHierarchy)
            .Select(c => nearest(c.transform.position.x)).Where(safe).ToArray();
        // The goal is the nearest column by index: one holding an item if there is one, otherwise
        // any safe column.
        int goal = (items.Length > 0 ? items : safeColumns).OrderBy(i => Mathf.Abs(i - here)).First();
        // standing on a column that will shut, any open way out will do
        Func<int, bool> step = i => safe(here) ? safe(i) : gap(i) > height;
        // The player moves at most one column per hop.
        if (goal < here && step(here - 1))
            Run("key LeftArrow");
        else if (goal > here && step(here + 1))
            Run("key RightArrow");
    }

    // From the splash to the main menu.
    public Game ToMainMenu()
    {
        Run("wait 8");
        Assert.Equal(GameStateType.MAIN_MENU, Info.CurrentState);
        return this;
    }

    public string Show() { return Host.Show(); }

    public string Output { get { return output.ToString(); } }

    public GameStateInfo Info { get { return GameStateManager.Instance.GetGameInfo(); } }

    public void Dispose()
    {
        // Console output is restored before the assertion, so a failure doesn't leave later output
        // captured.
        Console.SetOut(console);
        Assert.DoesNotContain("Error:", Output);
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
