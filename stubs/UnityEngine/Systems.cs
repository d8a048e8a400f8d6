// Stand-in for the Unity engine: physics, cameras, input, time, GUI, settings, levels, the web and
// media components, with the members the scripts call. Nothing is rendered or heard: what would be
// drawn is kept for the host to show, and audio and animations only keep their time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    /// <summary>Axis-aligned: its size times the object's scale, around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance);

        /// <summary>The nearest box collider within the distance; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = default;
            var dir = new Ray(origin, direction).direction;
            foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                var p = box.transform.position;
                var s = box.transform.localScale;
                var half = new Vector3(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y), Math.Abs(box.size.z * s.z)) * 0.5f;
                float near = 0, far = float.PositiveInfinity;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float lo = p[i] - half[i] - origin[i], hi = p[i] + half[i] - origin[i];
                    inside &= lo <= 0 && hi >= 0;
                    if (dir[i] == 0) { if (lo > 0 || hi < 0) far = -1; continue; }
                    float a = lo / dir[i], b = hi / dir[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (inside || near > far || near > distance) continue;
                distance = near;
                hit = new RaycastHit { collider = box };
            }
            return hit.collider != null;
        }
    }

    /// <summary>Orthographic, looking along its rotation.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).gameObject.tag == "MainCamera");

        float unit => orthographicSize * 2 / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), transform.rotation * Vector3.forward);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3(l.x / unit + Screen.width / 2f, l.y / unit + Screen.height / 2f, l.z);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector3 position;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Set by the host.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held;
        internal static bool down;
        public static List<Touch> touches = new List<Touch>();

        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down = pressed && !held;
            held = pressed;
        }

        public static bool GetMouseButton(int button) => held;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768, sleepTimeout;
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.Scale(Vector3.one);
        /// <summary>What the last OnGUI pass drew, in screen pixels from the top left.</summary>
        public static List<(string kind, string style, string text, Rect rect)> drawn = new List<(string, string, string, Rect)>();

        static Rect Draw(string kind, Rect r, string text, string style)
        {
            var s = matrix.scale;
            r = new Rect(r.x * s.x, r.y * s.y, r.width * s.x, r.height * s.y);
            drawn.Add((kind, style, text, r));
            return r;
        }

        public static void Label(Rect position, string text, string style) => Draw("label", position, text, style);

        /// <summary>True when the mouse went down this frame inside it.</summary>
        public static bool Button(Rect position, string text, string style)
        {
            var r = Draw("button", position, text, style);
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            return Input.down && x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
        }
    }

    /// <summary>In memory; a missing key gives 0 or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        /// <summary>The levels in build order; set by the host.</summary>
        public static string[] levels = new string[0];
        public static int loadedLevel;
        public static string loadedLevelName;

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void LoadLevel(int index) => Engine.pending = levels[index];
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Reads file:// addresses from disk; no other address is reached.</summary>
    public class WWW
    {
        public string text = "", error;

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) text = File.ReadAllText(uri.LocalPath);
                else error = "only file:// addresses are reached";
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class Texture : Object { }

    /// <summary>A blank placeholder that carries a name.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material => materials[0];
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AnimationState
    {
        public float time;
    }

    /// <summary>Keeps its clips' times; the one playing advances with the game's time.</summary>
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>The clip playing, for the host to show.</summary>
        public string playing { get; private set; }

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public void Play() => Play(states.Keys.First());
        public void Play(string name) { playing = name; this[name].time = 0; }
        public bool IsPlaying(string name) => playing == name;
        public void Sample() { }
        internal override void Tick(float dt) { if (playing != null) this[playing].time += dt; }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps whether it plays and where, in samples at 44100 a second.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public int timeSamples;

        /// <summary>Restarts a playing clip; a paused one goes on where it stopped.</summary>
        public void Play() { if (isPlaying) timeSamples = 0; isPlaying = true; }
        public void Pause() => isPlaying = false;
        internal override void Tick(float dt) { if (isPlaying) timeSamples += (int)(dt * 44100); }

        /// <summary>Plays the clip from a new object at the point, as Unity does.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip;
            s.Play();
        }
    }
}
