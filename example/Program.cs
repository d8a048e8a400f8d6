// The example: plays the Unity host's part for the game's scripts on the engine stand-in. It loads
// a scene (P_1_scene by default), feeds it frames and input from typed commands, and prints what
// the screen shows after each one.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>The screen point of an object, through the camera it is clicked with.</summary>
    public static Vector3 At(GameObject g) => Scenes.clickCamera.WorldToScreenPoint(g.transform.position);

    /// <summary>The screen point of a GUI rectangle's centre (GUI y runs down from the top, the mouse's up).</summary>
    public static Vector3 At(Rect r) => new Vector3(r.x + r.width / 2, Screen.height - r.y - r.height / 2, 0);

    /// <summary>The mouse goes down at the point, stays down for the seconds given, then goes up.</summary>
    public static void Hold(float x, float y, float seconds = 0)
    {
        Input.SetMouse(new Vector3(x, y, 0), true);
        Engine.Frame();
        Engine.Run(seconds);
        Input.SetMouse(Input.mousePosition, false);
        Engine.Frame();
    }

    /// <summary>A touch begins at the point, is held a frame, then ends.</summary>
    public static void Touch(float x, float y, int taps = 1)
    {
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Ended })
        {
            Input.touches.Clear();
            Input.touches.Add(new UnityEngine.Touch { position = new Vector3(x, y, 0), phase = phase, tapCount = taps });
            Engine.Frame();
        }
        Input.touches.Clear();
    }

    /// <summary>What an animation event does: calls the method on the object's scripts, then a frame passes.</summary>
    public static void Send(string name, string method, string value = null)
    {
        object arg = value == null ? null : int.TryParse(value, out var n) ? n : new AudioClip { name = value };
        GameObject.Find(name).SendMessage(method, arg);
        Engine.Frame();
    }

    /// <summary>Each active object that is drawn or heard, and the GUI of the last pass.</summary>
    public static string Show()
    {
        var s = new StringBuilder($"== {Application.loadedLevelName} at {Time.time:F2} s\n");
        foreach (var g in Engine.Live())
        {
            var text = g.GetComponent<TextMesh>();
            var line = "";
            if (g.renderer) line += " texture " + string.Join("/", g.renderer.materials.Select(m => m.mainTexture?.name ?? "-"));
            if (text) line += $" text \"{text.text}\"";
            if (g.animation && g.animation.playing != null) line += " playing " + g.animation.playing;
            if (g.audio && g.audio.isPlaying) line += " sound on";
            var p = At(g);
            if (line != "") s.AppendLine($"{g.name} at {p.x:F0} {p.y:F0}:{line}");
        }
        foreach (var d in GUI.drawn)
        {
            var p = At(d.rect);
            s.AppendLine($"gui {d.kind} {d.style}{d.text} at {p.x:F0} {p.y:F0}");
        }
        return s.ToString();
    }

    public static void Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : "P_1_scene";
        var loaded = false;
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "pref" && w.Length == 3)
            {
                if (int.TryParse(w[2], out var n)) PlayerPrefs.SetInt(w[1], n);
                else PlayerPrefs.SetString(w[1], w[2]);
                continue;
            }
            if (w[0] == "seed") { UnityEngine.Random.seed = int.Parse(w[1]); continue; }
            if (!loaded) loaded = Load(scene);
            var f = w.Skip(1).Select(v => float.TryParse(v, out var x) ? x : 0).ToArray();
            if (w[0] == "click" && w.Length == 3) Hold(f[0], f[1]);
            else if (w[0] == "hold" && w.Length == 4) Hold(f[0], f[1], f[2]);
            else if (w[0] == "touch" && w.Length >= 3) Touch(f[0], f[1], w.Length > 3 ? (int)f[2] : 1);
            else if (w[0] == "send" && w.Length >= 3) Send(w[1], w[2], w.Length > 3 ? w[3] : null);
            else if (w[0] == "wait" && w.Length == 2) Engine.Run(f[0]);
            else { Console.WriteLine("commands: pref KEY VALUE, seed N, click X Y, hold X Y SECONDS, touch X Y [TAPS], send OBJECT METHOD [ARG], wait SECONDS"); continue; }
            Console.Write(Show());
        }
        if (!loaded) Load(scene);
    }

    /// <summary>Loads the scene (the pinup deck when no style was chosen) and shows its first frame.</summary>
    static bool Load(string scene)
    {
        if (PlayerPrefs.GetString("CARDS_TYPE") == "") PlayerPrefs.SetString("CARDS_TYPE", "PINUP");
        Scenes.Load(scene);
        Engine.Frame();
        Console.Write(Show());
        return true;
    }
}
