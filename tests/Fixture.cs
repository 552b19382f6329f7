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
