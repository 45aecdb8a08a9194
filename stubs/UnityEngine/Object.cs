// Stand-in for the Unity engine (UnityEngine core): objects, components and the scene hierarchy.
// Only the members that the game's scripts and the host call, each doing its work as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects and the scene tree: GameObjects hold components and a Transform whose children form
    /// the tree, Engine lists the roots, and changes in activity are reported to Engine so scripts
    /// get Awake, OnEnable and OnDisable. A destroyed flag makes == and the bool conversion treat
    /// dead objects as null. Instantiate copies a tree by building new components and then
    /// rewriting each field, so references into the original point at the copy.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copier.CopyTree(source, parent, map);
            Copier.FillFields(map);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            // Components and other objects are ignored here, while Unity's Destroy also removes a
            // single component.
            if (obj is GameObject go) Engine.destroyQueue.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Engine.Activate(this);
            else if (before && !activeInHierarchy) Engine.Deactivate(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Activate(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, found, includeInactive);
        }
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Calls the named method on every script of this object, with the value if it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, where Unity's default logs an
            // error.
            foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        /// <summary>An active object by name, or by its path from the scene root ("a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Split('/', 2);
                var root = Engine.roots.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
                var found = root?.transform.Find(parts[1]);
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal bool awoken, enabledNow, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component { }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Timed(this, methodName, Engine.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so children do not move with their parent, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name or path, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    /// <summary>Instantiate's copy: the tree with its components, references into the tree pointing at the copy.</summary>
    static class Copier
    {
        static readonly Assembly CoreLib = typeof(object).Assembly;
        static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source's name, where Unity adds "(Clone)" to it.
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            copy.transform.position = source.transform.position;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void FillFields(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in Fields(c.GetType(), typeof(Component))) f.SetValue(pair.Value, Map(f.GetValue(c), map));
        }

        static IEnumerable<FieldInfo> Fields(Type t, Type stop)
        {
            for (; t != null && t != stop; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Object) return v;
            if (v is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(x => x.Target == null ? x : Delegate.CreateDelegate(x.GetType(), Map(x.Target, map), x.Method)).ToArray());
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            var t = v.GetType();
            if (t.Assembly == CoreLib && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return v;
            var n = Clone.Invoke(v, null);
            map[v] = n;
            foreach (var f in Fields(t, null)) f.SetValue(n, Map(f.GetValue(v), map));
            return n;
        }
    }
}
