/*
 * What the tests share: a fresh start at a scene through the example's own builders, the player's
 * commands through the example's command line, and what the player would hear.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Play
{
    public static readonly List<string> sounds = new List<string>();

    static Play()
    {
        AudioSource.started += (source, clip) => sounds.Add(clip.name + " on " + source.gameObject.name);
        Engine.rethrow = true;
    }

    /// <summary>
    /// Starts the program at a scene, with Random seeded.
    /// </summary>
    public static void Start(string scene, int seed = 1)
    {
        Random.InitState(seed);
        sounds.Clear();
        Scenes.Start(scene);
    }

    /// <summary>
    /// Carries out the player's command lines, as the start reads them from standard input.
    /// </summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.That(Program.Run(line), line);
        }
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    public static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        Assert.That(found != null, "no object " + name);
        return found;
    }

    public static T Find<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    public static bool Heard(string clip)
    {
        return sounds.Any(s => s.StartsWith(clip));
    }

    /// <summary>
    /// Holds a player's stick toward a point on the floor until the player stands within reach of it.
    /// The camera looks along +x, so the stick's up is +x and its right is -z.
    /// </summary>
    public static bool WalkTo(string pad, GameObject player, Vector3 target, float reach = 0.6f, float seconds = 10f)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Vector3 to = target - player.transform.position;
            to.y = 0;
            if (to.magnitude < reach)
            {
                Stop(pad);
                return true;
            }
            to.Normalize();
            Input.SetAxis("Vertical_" + pad, to.x);
            Input.SetAxis("Horizontal_" + pad, -to.z);
            Engine.Frame();
        }
        Stop(pad);
        return false;
    }

    public static void Stop(string pad)
    {
        Input.SetAxis("Vertical_" + pad, 0);
        Input.SetAxis("Horizontal_" + pad, 0);
    }
}
