// Stand-in for the Unity engine: objects, components, the transform tree and the frame loop.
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
        public virtual string name { get; set; } = "";
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob && this == ob;
        public override int GetHashCode() => base.GetHashCode();
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object o)
        {
            if (o is null) return;
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Given a Transform, this queues its whole GameObject for destruction; Unity refuses
            // to destroy a Transform and only logs an error.
            if (o is Component c && !(o is Transform)) { Engine.pendingComponents.Add(c); return; }
            if (go != null) Engine.pendingDestroy.Add(go);
        }

        /// <summary>Clones the object tree with its components (fields copied, references inside the tree re-pointed).</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            // No Awake or OnEnable runs on the clone; Unity calls both on an instantiated active
            // object.
            GameObject copy = Engine.CloneTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Value is Component c) Engine.Repoint(c, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }
        public GameObject() : this("New Game Object") { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (register) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; OnEnable and OnDisable are never called, unlike in Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelfFlag = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, while Unity calls them during AddComponent on an
            // active object.
            var c = new T();
            c.go = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : class
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) where T : class { component = GetComponent<T>(); return component != null; }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() where T : class => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) where T : class => go.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        public object StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(routine);
            return routine;
        }
    }

    /// <summary>Position is the parent's position plus a local offset (translation only).</summary>
    public class Transform : Component
    {
        Transform parentT;
        Vector3 local;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Kept per transform and not combined with the parent's rotation, so a child does not turn
        /// with its parent as it would in Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentT == null ? local : parentT.position + local;
            set => local = parentT == null ? value : value - parentT.position;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 world = position;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = world;
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    /// <summary>The frame loop: Start once, FixedUpdate, physics, triggers, Update, coroutines, end-of-frame destroys.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        internal static List<Component> pendingComponents = new List<Component>();
        public static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Action afterFrame;

        public static void Reset()
        {
            objects.Clear(); pendingDestroy.Clear(); pendingComponents.Clear();
            Input.Clear(); Time.timeScale = 1f; frame = 0; afterFrame = null; Random.source = new System.Random(1);
        }

        static bool Call(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    args.Select(a => a.GetType()).ToArray(), null);
                methods[key] = m;
            }
            if (m == null) return false;
            m.Invoke(c, args);
            return true;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var o in objects.ToList())
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (var c in o.components.ToList())
                        if (c is MonoBehaviour b && b.enabled && !b.destroyed && !o.destroyed) yield return b;
        }

        public static void Step()
        {
            frame++;
            foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per Step and LateUpdate is never called; Unity may run
            // FixedUpdate zero or several times per frame and calls LateUpdate after Update.
            foreach (var b in Live()) Call(b, "FixedUpdate");
            Physics2D.Step();
            foreach (var b in Live()) if (b.started) Call(b, "Update");
            foreach (var o in objects.ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (o.destroyed || !o.activeInHierarchy) { b.routines.Clear(); continue; }
                    // A routine resumes once per Step whatever it yielded, so WaitForSeconds or a
                    // yielded coroutine does not hold it back as it would in Unity.
                    foreach (var r in b.routines.ToList())
                        if (!r.MoveNext()) b.routines.Remove(r);
                }
            Input.NextFrame();
            EndOfFrame();
            var after = afterFrame; afterFrame = null; after?.Invoke();
        }

        internal static void EndOfFrame()
        {
            foreach (var c in pendingComponents) { c.destroyed = true; c.gameObject.components.Remove(c); }
            pendingComponents.Clear();
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList(); pendingDestroy.Clear();
                foreach (var go in list) Kill(go);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            go.transform.parent = null;
        }

        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name) { tag = src.tag };
            copy.activeSelfFlag = src.activeSelfFlag;
            map[src] = copy; map[src.transform] = copy.transform;
            copy.transform.localScale = src.transform.localScale;
            copy.transform.rotation = src.transform.rotation;
            copy.transform.parent = parent;
            copy.transform.position = src.transform.position;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                foreach (var f in Fields(c.GetType())) f.SetValue(cc, CopyValue(f.GetValue(c)));
                cc.go = copy; cc.destroyed = false;
                if (cc is MonoBehaviour mb) { mb.started = false; mb.routines = new List<IEnumerator>(); }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object CopyValue(object v)
        {
            if (v is Array a) return a.Clone();
            if (v is IList l && v.GetType().IsGenericType) { var n = (IList)Activator.CreateInstance(v.GetType()); foreach (var e in l) n.Add(e); return n; }
            return v;
        }

        internal static void Repoint(Component c, Dictionary<object, object> map)
        {
            foreach (var f in Fields(c.GetType()))
            {
                if (f.Name == "go") continue;
                var v = f.GetValue(c);
                if (v != null && map.TryGetValue(v, out var nv)) f.SetValue(c, nv);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "children" && f.Name != "routines") yield return f;
        }
    }
}
