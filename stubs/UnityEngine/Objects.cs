// Stand-in for the Unity engine (its 3.x scripting API), so that the game's scripts build and run
// here: objects, components and the scene, with only the members the scripts call and the few a host
// needs to build a scene and drive it (Engine). It is not Unity and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a == (bool)b && (!a || ReferenceEquals(a, b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            if (!o) return;
            // Destruction happens at once here: the object leaves the scene and tests false
            // immediately, where Unity destroys it at the end of the frame.
            o.destroyed = true;
            if (o is GameObject g)
            {
                Engine.objects.Remove(g);
                g.transform.parent = null;
                foreach (var c in g.comps) c.destroyed = true;
                foreach (var k in g.transform.kids.ToArray()) Destroy(k.gameObject);
            }
            else if (o is Component c) c.gameObject.comps.Remove(c);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.Live().SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            found.CopyTo(array, 0);
            return (Object[])array;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Clone((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject g, Transform parent)
        {
            var n = new GameObject(g.name) { tag = g.tag, active = g.active };
            n.transform.parent = parent;
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localScale = g.transform.localScale;
            // The Transform is skipped, so a copy's children lose their rotation, which Unity
            // keeps.
            foreach (var c in g.comps.Where(c => !(c is Transform)))
            {
                // A shallow copy: fields pointing into the prefab still point at the originals,
                // where Unity redirects them to the copies.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = n;
                if (k is Renderer r) r.materials = r.materials.Select(m => (Material)m.MemberwiseClone()).ToArray();
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                n.comps.Add(k);
            }
            foreach (var k in g.transform.kids) Clone(k.gameObject, n.transform);
            return n;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            if (!Engine.loading) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            if (state && !Engine.loading) Engine.Wake(this);
        }

        void SetActive(bool state)
        {
            active = state;
            foreach (var k in transform.kids) k.gameObject.SetActive(state);
        }

        /// <summary>Calls the named method, with or without one argument, on each script of the object.</summary>
        public void SendMessage(string method, object value = null)
        {
            // A method that no script has is skipped silently, while Unity's SendMessage logs an
            // error.
            foreach (var c in comps.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, method, value);
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Renderer renderer => gameObject.renderer;
        public Animation animation => gameObject.animation;
        public AudioSource audio => gameObject.audio;
        public Camera camera => GetComponent<Camera>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal virtual void Tick(float dt) { }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform up;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => up;
            // The local position is kept, so the world position moves, whereas Unity's parent
            // setter keeps the world position.
            set { up?.kids.Remove(this); up = value; value?.kids.Add(this); }
        }

        /// <summary>The parent's position plus the local one.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike in Unity.
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public Transform Find(string name) => kids.FirstOrDefault(k => k.name == name);
        /// <summary>
        /// The Space argument is ignored, while Unity moves along the object's own axes for
        /// Space.Self.
        /// </summary>
        public void Translate(float x, float y, float z, Space relativeTo) => position += new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
        public void Invoke(string method, float time) => StartCoroutine(Later(method, time));

        IEnumerator Later(string method, float time)
        {
            yield return new WaitForSeconds(time);
            // This reaches every script on the object, whereas Unity's Invoke calls the method on
            // this script alone.
            gameObject.SendMessage(method);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side: loads scenes through its builder and steps frames.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; public int frame; }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        internal static bool loading;
        internal static string pending;
        public static float step = 0.02f;
        public static int frame;
        public static bool quit;
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> build;

        public static IEnumerable<GameObject> Live() => objects.Where(g => g.active).ToArray();

        /// <summary>Unloads the scene, builds the named one and wakes all its scripts at once.</summary>
        public static void Load(string name)
        {
            foreach (var g in objects.ToArray()) Object.Destroy(g);
            routines.Clear();
            pending = null;
            Application.loadedLevelName = name;
            Application.loadedLevel = Array.IndexOf(Application.levels, name);
            loading = true;
            build(name);
            loading = false;
            foreach (var g in objects.ToArray()) Wake(g);
        }

        /// <summary>Takes a built object and its children out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            foreach (var k in g.transform.kids) Prefab(k.gameObject);
            return g;
        }

        internal static void Wake(GameObject g)
        {
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
                if (g.active && !b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
            foreach (var k in g.transform.kids.ToArray()) Wake(k.gameObject);
        }

        /// <summary>Calls the script's method of that name, with or without one argument; a coroutine it returns is started.</summary>
        internal static void Call(MonoBehaviour b, string method, object value = null)
        {
            if (!b || !b.gameObject.active) return;
            var m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(i => i.Name == method && i.GetParameters().Length == (value == null ? 0 : 1));
            if (m == null) return;
            var p = m.GetParameters();
            var result = m.Invoke(b, p.Length == 0 ? null : new[] { p[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, p[0].ParameterType) : value });
            if (result is IEnumerator e) b.StartCoroutine(e);
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (var b in Live().SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>()) act(b);
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.owner || !r.body.MoveNext()) return;
            // Anything yielded other than WaitForSeconds resumes on the next frame, where Unity
            // waits for a yielded coroutine or WWW to finish.
            r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frame;
            routines.Add(r);
        }

        /// <summary>One frame: mouse down, Start, Update, coroutines, LateUpdate, OnGUI, then a pending level load.</summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Input.down && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit))
                hit.collider.gameObject.SendMessage("OnMouseDown");
            Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
            Each(b => Call(b, "Update"));
            foreach (var r in routines.ToArray())
                if (r.frame < frame && Time.time >= r.wake && (!r.owner || r.owner.gameObject.active)) Step(r);
            Each(b => Call(b, "LateUpdate"));
            GUI.drawn.Clear();
            Each(b => Call(b, "OnGUI"));
            foreach (var c in Live().SelectMany(g => g.comps)) c.Tick(Time.deltaTime);
            Input.down = false;
            if (pending != null) Load(pending);
        }

        /// <summary>Runs frames for the given seconds of game time at a time scale of 1.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += step) Frame();
        }
    }
}
