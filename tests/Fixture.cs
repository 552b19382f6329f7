using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, with the screen's prints kept in output.
/// </summary>
public abstract class Fixture
{
    protected readonly StringWriter output = new StringWriter();

    protected Fixture()
    {
        Host.Reset();
        Console.SetOut(output);
    }

    /// <summary>
    /// An object that is woken only when the caller activates it, once its fields are set.
    /// </summary>
    protected static GameObject Asleep(string name)
    {
        var item = new GameObject(name);
        item.SetActive(false);
        return item;
    }

    /// <summary>
    /// Host commands, as the start program takes them.
    /// </summary>
    protected static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);

    protected static string TextOf(string name) => Host.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// From the menu into the Main scene, in English or in Russian.
    /// </summary>
    protected static void Play(bool english)
    {
        Program.Start();
        if (english)
        {
            Run("click Language", "wait 1");
        }
        Run("click Play", "wait 1");
    }

    /// <summary>
    /// Plays the opening through to the first quest; what it printed.
    /// </summary>
    protected string Opening(bool english)
    {
        Play(english);
        WaitFor("[Task] <color=yellow>");
        Run("wait 2");
        return Printed();
    }

    /// <summary>
    /// The hero kills the keeper, and the keeper's cinematic plays to the second quest.
    /// </summary>
    protected void KeeperKilled()
    {
        Run("rclick Keeper");
        WaitFor("[Task] <color=yellow>", 90);
    }

    /// <summary>
    /// The hero walks into the cemetery, and its cinematic plays to the third quest.
    /// </summary>
    protected void CemeteryEntered()
    {
        Run("rclick CemeteryZone");
        WaitFor("[Task] <color=yellow>", 90);
    }

    protected static Unit Hero => UnitManager.current.GetOwnUnits();

    protected static Unit UnitOf(string name) => Host.Find(name).GetComponent<Unit>();

    /// <summary>
    /// A right click on the ground at a world point, as a screen point.
    /// </summary>
    protected static void Walk(Vector3 point)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(point);
        Run(FormattableString.Invariant($"rclick {screen.x} {screen.y}"));
    }

    /// <summary>
    /// Runs frames until the text prints; the seconds that took.
    /// </summary>
    protected float WaitFor(string text, float limit = 60f)
    {
        int start = Host.frame, from = output.GetStringBuilder().Length;
        while (output.ToString().IndexOf(text, from) < 0 && Host.frame - start < limit * 60)
        {
            Host.Frame();
        }
        Assert.Contains(text, output.ToString().Substring(from));
        return (Host.frame - start) / 60f;
    }

    /// <summary>
    /// The prints since the last call.
    /// </summary>
    protected string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }
}
