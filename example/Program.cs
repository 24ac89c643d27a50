/*
 * The start: plays Unity's part. It builds the game's scenes in code (Scenes, MenuScenes, GameScene)
 * and feeds a player's pads, keyboard and mouse from standard input, one command a line:
 *   wait SECONDS | axis NAME VALUE | press BUTTON | hold BUTTON | release BUTTON | key KEY...
 *   click OBJECT | slide OBJECT VALUE | show [OBJECT]
 * Usage: dotnet run --project example [-- SCENE] [--seed N]
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "IntroVideo";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                UnityEngine.Random.InitState(int.Parse(args[++i]));
            }
            else
            {
                scene = args[i];
            }
        }

        SceneManager.sceneLoaded += (loaded, mode) => Console.WriteLine("scene: " + loaded.name);
        Scenes.Start(scene);

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command line; returns false for one it doesn't know.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "wait":
                Engine.Run(Number(words[1]));
                return true;
            case "axis":
                Input.SetAxis(words[1], Number(words[2]));
                return true;
            case "press":
                if (IsKey(words[1])) Input.PressKeys(Key(words[1])); else Input.Press(words[1]);
                return true;
            case "hold":
                if (IsKey(words[1])) Input.HoldKey(Key(words[1])); else Input.Hold(words[1]);
                return true;
            case "release":
                if (IsKey(words[1])) Input.ReleaseKey(Key(words[1])); else Input.Release(words[1]);
                return true;
            case "key":
                Input.PressKeys(words.Skip(1).Select(Key).ToArray());
                return true;
            case "click":
                Click(Find(string.Join(" ", words.Skip(1))));
                return true;
            case "slide":
                Slide(Find(string.Join(" ", words.Skip(1).Take(words.Length - 2))), Number(words[words.Length - 1]));
                return true;
            case "show":
                Console.Write(SceneView.Show(words.Length > 1 ? Find(string.Join(" ", words.Skip(1))) : null));
                return true;
        }
        Console.WriteLine("unknown command: " + line);
        return false;
    }

    /// <summary>
    /// Selects the object in its player's event system and invokes its button, or flips its toggle, as a press of Submit would.
    /// </summary>
    public static void Click(GameObject target)
    {
        EventSystem system;
        if (!Kit.clickOwner.TryGetValue(target, out system))
        {
            system = EventSystem.current;
        }
        if (system != null)
        {
            system.SetSelectedGameObject(target);
        }
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
    }

    public static void Slide(GameObject target, float value)
    {
        if (target.GetComponent<Slider>() != null)
        {
            target.GetComponent<Slider>().value = value;
        }
        else
        {
            target.GetComponent<Scrollbar>().value = value;
        }
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return found;
    }

    static bool IsKey(string name)
    {
        KeyCode key;
        return !name.Contains("_") && Enum.TryParse(name, out key);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
