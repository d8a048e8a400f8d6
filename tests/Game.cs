using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene through the example's own scene code and drives it as a player would.</summary>
static class Game
{
    public static void Load(string scene, params (string key, object value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        Time.timeScale = 1;
        Screen.sleepTimeout = 0;
        UnityEngine.Random.seed = 7;
        Scenes.Load(scene);
        Engine.Frame();
    }

    public static void Click(Component c) => Click(c.gameObject);

    public static void Click(GameObject g)
    {
        var p = Host.At(g);
        Host.Hold(p.x, p.y);
    }

    public static string[] Gui() => GUI.drawn.Select(d => d.style).ToArray();

    public static void ClickGui(string style)
    {
        var p = Host.At(GUI.drawn.Single(d => d.style == style).rect);
        Host.Hold(p.x, p.y);
    }
}
