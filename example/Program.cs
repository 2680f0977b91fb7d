using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads scene "main" and reads commands, one a line: run N, touch X, release,
/// click NAME [true|false], show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        MainScene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "run":
                    for (int i = int.Parse(words[1]); i > 0; --i)
                    {
                        Engine.Frame();
                    }
                    break;
                case "touch":
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
                    Input.mouseHeld = true;
                    break;
                case "release":
                    Input.mouseHeld = false;
                    break;
                case "click":
                    Click(words);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: run N, touch X, release, click NAME [true|false], show");
                    break;
            }
        }
    }

    /// <summary>
    /// What a UI button does: calls GameController's public method NAME.
    /// </summary>
    static void Click(string[] words)
    {
        MethodInfo method = words.Length > 1 ? typeof(GameController).GetMethod(words[1]) : null;
        if (method == null)
        {
            Console.WriteLine("no such button");
            return;
        }
        method.Invoke(GameController.Instance, words.Length > 2 ? new object[] { bool.Parse(words[2]) } : null);
    }

    static void Show()
    {
        Console.WriteLine("time scale {0}, music volume {1}", Time.timeScale, GameController.Instance.Background.volume);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (text.enabled)
            {
                Console.WriteLine("text {0} {1} {2}", text.gameObject.name, text.transform.position, text.text);
            }
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            Console.WriteLine("image {0} {1} {2}", image.gameObject.name, image.transform.position,
                image.sprite != null ? image.sprite.name : image.color.ToString());
        }
    }
}
