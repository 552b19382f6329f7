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
    /// The prints since the last call.
    /// </summary>
    protected string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }
}
