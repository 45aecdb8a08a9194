// Stand-in for the Unity engine's player loop: scene building and loading, message calls by
// reflection, the fixed 0.02 s frame, coroutines, Invoke timers, tweens, triggers and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game by hand: the host registers scene builders and calls Frame, which starts new
    /// scripts, then sends FixedUpdate, checks triggers, sends Update, steps coroutines, fires due
    /// Invoke calls, advances tweens and sends LateUpdate. After that it moves time on by 0.02 s,
    /// removes destroyed objects and loads any requested scene. Message methods are found by
    /// reflection and cached per type and name, and each component is listed once for each phase it
    /// answers.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Where Debug.Log and the sound lines go.</summary>
        public static TextWriter Out = Console.Out;
        public static bool Quitted { get; private set; }
        internal static long frame;
        internal static double time;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Collider2D> colliderList = new List<Collider2D>();
        static readonly string[] phases = { "FixedUpdate", "Update", "LateUpdate" };
        static readonly Dictionary<string, List<Component>> receivers = phases.ToDictionary(p => p, p => new List<Component>());
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Timed> invokes = new List<Timed>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Tween> tweens = new List<Tween>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string sceneToLoad;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Vector2 axes;

        internal class Timed
        {
            public MonoBehaviour owner; public string method; public double due;
            public Timed(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }
        class Routine : Coroutine { public MonoBehaviour owner; public IEnumerator it; public long frame; public double due; }

        /// <summary>Forgets every object, timer and pressed key, as a new start of the program does.</summary>
        public static void Reset()
        {
            Clear();
            destroyQueue.Clear(); scenes.Clear(); keysDown.Clear();
            axes = Vector2.zero; sceneToLoad = null; Quitted = false; frame = 0; time = 0;
            PlayerPrefs.Reset();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        /// <summary>Destroys the current scene, builds the named one, then runs Awake and OnEnable.</summary>
        public static void LoadScene(string name)
        {
            // Old objects are only marked destroyed, and unlike in Unity no OnDisable or OnDestroy
            // reaches them when the scene changes.
            foreach (var go in AllObjects().ToArray()) Kill(go);
            Clear();
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var c in components.ToArray()) Wake(c);
        }

        static void Clear()
        {
            roots.Clear(); components.Clear(); pending.Clear(); routines.Clear(); invokes.Clear(); tweens.Clear(); touching.Clear(); colliderList.Clear();
            foreach (var list in receivers.Values) list.Clear();
        }

        internal static void RequestScene(string name) => sceneToLoad = name;

        internal static void Register(Component c)
        {
            components.Add(c);
            pending.Add(c);
            if (c is Collider2D col) colliderList.Add(col);
            foreach (var p in phases)
                if (Message(c.GetType(), p) != null) receivers[p].Add(c);
        }

        internal static MethodInfo Message(Type t, string name)
        {
            if (messages.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return messages[(t, name)] = m;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Message(c.GetType(), name);
            if (m != null) m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.enabledNow && c.gameObject.activeInHierarchy) { c.enabledNow = true; Send(c, "OnEnable"); }
        }

        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (var c in Subtree(go).SelectMany(g => g.components).ToArray()) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in Subtree(go).SelectMany(g => g.components).Where(c => c.enabledNow).ToArray())
            {
                c.enabledNow = false;
                Send(c, "OnDisable");
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static void Kill(GameObject go)
        {
            foreach (var g in Subtree(go))
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            if (Step(r)) routines.Add(r);
            return r;
        }

        internal static void StopCoroutine(Coroutine routine) => routines.Remove((Routine)routine);

        static bool Step(Routine r)
        {
            if (!r.it.MoveNext()) return false;
            r.frame = frame + 1;
            r.due = r.it.Current is WaitForSeconds w ? time + w.seconds : 0;
            return true;
        }

        internal static void AddTween(Tween t) => tweens.Add(t);

        static void Each(string message)
        {
            foreach (var c in receivers[message].ToArray())
                if (c.started && Live(c)) Send(c, message);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            foreach (var c in pending.ToArray())
                if (!c.started && c.awoken && Live(c)) { c.started = true; pending.Remove(c); Send(c, "Start"); }
            // There is one FixedUpdate per Update because both use the same 0.02 s, where Unity
            // may run several or none in a frame.
            Each("FixedUpdate");
            Triggers();
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (!Live(r.owner)) { routines.Remove(r); continue; }
                if (frame >= r.frame && time >= r.due - 1e-9 && !Step(r)) routines.Remove(r);
            }
            foreach (var i in invokes.Where(i => time >= i.due - 1e-9).ToArray())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Message(i.owner.GetType(), i.method).Invoke(i.owner, null);
            }
            foreach (var t in tweens.ToArray())
                if (t.Advance(FrameTime)) tweens.Remove(t);
            Each("LateUpdate");

            frame++;
            time = frame * 0.02;
            bool destroyed = destroyQueue.Count > 0;
            foreach (var go in destroyQueue.ToArray())
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
                // Destroyed objects get no OnDisable or OnDestroy here, unlike in Unity.
                Kill(go);
            }
            destroyQueue.Clear();
            if (destroyed)
            {
                components.RemoveAll(c => c.destroyed);
                pending.RemoveAll(c => c.destroyed);
                colliderList.RemoveAll(c => c.destroyed);
                foreach (var list in receivers.Values) list.RemoveAll(c => c.destroyed);
            }
            keysDown.Clear();
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static void Triggers()
        {
            var colliders = colliderList.Where(Live).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    var d = (Vector2)a.transform.position - (Vector2)b.transform.position;
                    // Any two live circles that overlap count as touching, with no Rigidbody2D or
                    // trigger flag needed as Unity requires.
                    if (Math.Sqrt(d.x * d.x + d.y * d.y) <= a.radius + b.radius) now.Add((a, b));
                }
            foreach (var p in now.Except(touching).ToArray()) Contact(p, "OnTriggerEnter2D");
            foreach (var p in touching.Except(now).ToArray()) Contact(p, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contact((Collider2D a, Collider2D b) p, string message)
        {
            foreach (var c in p.a.gameObject.components.ToArray()) if (!p.b.destroyed) Send(c, message, p.b);
            foreach (var c in p.b.gameObject.components.ToArray()) if (!p.a.destroyed) Send(c, message, p.a);
        }

        /// <summary>Application.Quit: OnApplicationQuit to every active script, then PlayerPrefs written.</summary>
        internal static void Quit()
        {
            // Quitted only flags the quit, and Frame still runs if called afterwards, unlike
            // Unity's player, which stops.
            foreach (var c in components.ToArray())
                if (Live(c)) Send(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            Quitted = true;
        }

        /// <summary>The host's input: a key down for the next frame, and the legacy axes.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void SetAxes(Vector2 value) => axes = value;
    }
}
