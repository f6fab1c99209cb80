/*
 * Plays the game as the example does: the example's scenes and assets on the stand-in engine, a
 * new start for each test with saved settings of its own, and what the game prints. The engine
 * and the game's singletons are static, so the tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    protected StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Host.playerPrefsPath = prefs;
        Host.framesPerSecond = 60;
        GamePlay.version = Version.Free;
        Scenes.Register();
        Restart();
    }

    /// <summary>
    /// A new start of the game: nothing loaded, the saved settings read anew, then startGame's
    /// first frame, after which MainMenu is open.
    /// </summary>
    protected void Restart()
    {
        Host.Reset();
        GamePlay.started = false;
        Host.Open("startGame");
        Scenes.Step();
    }

    protected void Click(string path)
    {
        Assert.True(Host.Click(path), "nothing to click at " + path);
        Scenes.Step();
    }

    /// <summary>
    /// Clicks the touch area of each "column_board" in turn, a second apart, as the players take
    /// their turns.
    /// </summary>
    protected void Drop(params string[] touchAreas)
    {
        foreach (string touchArea in touchAreas)
        {
            Click("Board/TouchAreas/" + touchArea);
            Scenes.Wait(1);
        }
    }

    protected string Printed()
    {
        string printed = output.ToString();
        output = new StringWriter();
        Console.SetOut(output);
        return printed;
    }

    protected string Saved()
    {
        return File.ReadAllText(prefs);
    }

    /// <summary>
    /// How many checkers under Board/Checkers have their WinningPieceEffect lit.
    /// </summary>
    protected static int Lit()
    {
        Transform checkers = Host.Find("Board/Checkers").transform;
        int lit = 0;
        for (int i = 0; i < checkers.childCount; i++)
        {
            lit += Host.IsActive(checkers.GetChild(i).Find("WinningPieceEffect").gameObject) ? 1 : 0;
        }
        return lit;
    }

    /// <summary>
    /// How many arrows under Board/Arrows still show.
    /// </summary>
    protected static int ArrowsShown()
    {
        Transform arrows = Host.Find("Board/Arrows").transform;
        int shown = 0;
        for (int i = 0; i < arrows.childCount; i++)
        {
            shown += arrows.GetChild(i).gameObject.renderer.enabled ? 1 : 0;
        }
        return shown;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
