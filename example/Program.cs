using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: registers the game's scenes, loads the menu, then runs host commands from
/// standard input until its end or until the game quits. Each text on the screen prints as it changes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Start();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
    }

    /// <summary>
    /// A fresh world with the scenes registered and the menu loaded.
    /// </summary>
    public static void Start()
    {
        Host.Reset();
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"== scene {scene.name} loaded ==");
        SceneManager.LoadSceneAsync(GameManager.SCENE_MENU);
        Host.Frame();
    }

    /// <summary>
    /// wait SECONDS, key NAME, click NAME, rclick NAME, rclick X Y, hover NAME (or X Y).
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words.Length > 0 ? words[0] : "#")
        {
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Host.Wait(seconds);
                break;
            case "key" when Enum.TryParse(argument, out KeyCode key):
                Host.Key(key);
                break;
            case "click":
                Click(argument, 0);
                break;
            case "rclick":
                Click(argument, 1);
                break;
            case "hover":
                Point(argument, Host.Hover);
                break;
            case string comment when comment.StartsWith("#"):
                break;
            default:
                Console.WriteLine($"unknown command: {line}");
                break;
        }
    }

    private static void Click(string argument, int button) => Point(argument, point => Host.Click(point, button));

    /// <summary>
    /// "X Y" is a screen point; anything else names an object of the running scene.
    /// </summary>
    private static void Point(string argument, Action<Vector2> act)
    {
        string[] numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (numbers.Length == 2 && float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            act(new Vector2(x, y));
            return;
        }
        GameObject target = Host.Find(argument);
        if (target == null)
        {
            Console.WriteLine($"no object named {argument}");
            return;
        }
        act(Host.ScreenPoint(target));
    }
}
