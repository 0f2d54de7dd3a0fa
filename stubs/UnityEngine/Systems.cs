// Stand-in for the Unity engine: time, input from a key script, resources, scenes, camera, audio, rendering, physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float step = 0.02f;
        public static float timeScale = 1f;
        /// <summary>
        /// Time.deltaTime here is always 0.02 s times timeScale rather than a measured frame time
        /// as in Unity, and fixedDeltaTime cannot be set.
        /// </summary>
        public static float deltaTime => step * timeScale;
        public static float fixedDeltaTime => step;
    }

    public enum KeyCode { None, A, D, I, J, K, L, S, U, W, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Keypad0, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8 }

    /// <summary>Keys are pressed and released by the start's key script.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void NextFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); NextFrame(); }
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        /// <summary>
        /// This overload always returns false, whereas Unity looks the key up by its name.
        /// </summary>
        public static bool GetKeyDown(string k) => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// This only sets a flag and prints a line, so the process keeps running.
        /// </summary>
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
    }

    /// <summary>Returns the object registered under a path; art, sound and materials are blank placeholders.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, GameObject prefab)
        {
            void Unlist(GameObject g) { Engine.objects.Remove(g); foreach (var c in g.transform.children) Unlist(c.gameObject); }
            Unlist(prefab);
            registry[path] = prefab;
        }
        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out var o)) return o;
            // A missing prefab throws here, and any other missing asset comes back as a new blank
            // object named after the path, whereas Unity's Resources.Load returns null in both
            // cases.
            if (type == typeof(GameObject)) throw new ArgumentException("no prefab registered at " + path);
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = path;
            return blank;
        }
        public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object, new() => Load(path, typeof(T)) as T;
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect + c.x, (v.y - 0.5f) * 2 * orthographicSize + c.y, v.z + c.z);
        }
    }

    public static class AudioListener { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f;
        public int plays;
        /// <summary>
        /// Play only counts calls; no sound is made and the delay is ignored.
        /// </summary>
        public void Play() => plays++;
        public void Play(ulong delay) => plays++;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string state = "";
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Play records the state name only; layer and normalizedTime are ignored.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public Material material;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasGroup : Component { public float alpha = 1f; }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public enum ForceMode2D { Force, Impulse }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f, gravityScale = 1f;
        public RigidbodyConstraints2D constraints;
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            Vector2 dv = force / mass;
            if (mode == ForceMode2D.Force) dv = dv * Time.fixedDeltaTime;
            velocity = velocity + dv;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    /// <summary>Moves bodies by their velocity each fixed step and sends trigger enter/exit between overlapping circles.</summary>
    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<CircleCollider2D> Circles() =>
            Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(c => c.enabled && !c.destroyed);

        static Vector2 Centre(CircleCollider2D c) => new Vector2(c.transform.position.x + c.offset.x, c.transform.position.y + c.offset.y);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Circles().Where(c => Vector3.Distance(Centre(c), point) <= radius + c.radius).ToArray<Collider2D>();

        internal static void Step()
        {
            foreach (var o in Engine.objects.ToList())
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                var rb = o.GetComponent<Rigidbody2D>();
                // Setting either position freeze stops the body on both axes, where Unity freezes
                // only that axis, and gravityScale is never applied here.
                if (rb == null || (rb.constraints & RigidbodyConstraints2D.FreezeAll & ~RigidbodyConstraints2D.FreezeRotation) != 0) continue;
                o.transform.position += new Vector3(rb.velocity.x, rb.velocity.y, 0) * Time.fixedDeltaTime;
            }
            var all = Circles().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    // Unlike Unity, neither collider needs a Rigidbody2D for trigger messages to
                    // be sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (Vector3.Distance(Centre(a), Centre(b)) <= a.radius + b.radius) now.Add((a, b));
                }
            foreach (var p in now.Except(touching)) { Send(p.Item1, "OnTriggerEnter2D", p.Item2); Send(p.Item2, "OnTriggerEnter2D", p.Item1); }
            foreach (var p in touching.Except(now)) { Send(p.Item1, "OnTriggerExit2D", p.Item2); Send(p.Item2, "OnTriggerExit2D", p.Item1); }
            touching = now;
        }

        static void Send(Collider2D to, string method, Collider2D other)
        {
            if (to.destroyed || other.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.enabled || b.destroyed) continue;
                var m = b.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                m?.Invoke(b, new object[] { other });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Slider : Component { public float value; }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component { public string text = ""; }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Component { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads a scene by index through builders that the start registers; the old scene's objects are destroyed.</summary>
    public static class SceneManager
    {
        public static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int current = -1;
        public static void LoadScene(int index) => Engine.afterFrame = () => Load(index);
        public static void Load(int index)
        {
            foreach (var o in Engine.objects.ToList()) Object.Destroy(o);
            Engine.EndOfFrame();
            Input.Clear();
            current = index;
            Console.WriteLine("scene " + index);
            builders[index]();
        }
        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation { progress = 0.9f };
            Engine.afterFrame = () => { op.progress = 1f; op.isDone = true; Load(index); };
            return op;
        }
    }
}
