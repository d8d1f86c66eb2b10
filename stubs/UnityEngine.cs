// Stand-in for the Unity engine: a plain replacement holding only the members the game's scripts
// call, plus the levers the host (example/) pulls to build scenes, press keys and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public void Normalize() { float m = magnitude; if (m > 0) { x /= m; y /= m; } }
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude * v.magnitude > max * max ? v * (max / v.magnitude) : v;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        /// <summary>
        /// Only x and y are printed, with two decimals, whereas Unity's Vector3 prints z too.
        /// </summary>
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public enum KeyCode { Space, Backspace, LeftShift, RightShift, LeftControl, RightControl }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s scaled by timeScale, whereas Unity measures the real
        /// frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
        /// <summary>
        /// The upper bound is never returned here, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        /// <summary>Host lever: the key is down during the next frame only.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        /// <summary>Host lever: the axis holds this value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void NextFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Host lever: set by Quit, ends the host's loop.</summary>
        public static bool quitting;
        /// <summary>
        /// Quit only sets the flag the host loop reads, and the program goes on until the loop
        /// checks it.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>A plain name matches any object; "/A/B" is the path from a root object.</summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => (name.StartsWith("/") ? o.transform.path : o.name) == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
        public override string ToString() => name;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        Vector3 worldPosition, eulerAngles;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Moving an object moves its children by as much.</summary>
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += delta;
            }
        }
        public Vector3 localEulerAngles
        {
            get => eulerAngles;
            set => eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        static float Wrap(float angle) => (angle % 360 + 360) % 360;
        public void Rotate(float x, float y, float z) => localEulerAngles = eulerAngles + new Vector3(x, y, z);
        public void Translate(Vector3 translation) => position += translation;
        /// <summary>
        /// The old parent keeps this child in its list here, whereas Unity moves it; the world
        /// position is unchanged.
        /// </summary>
        public void SetParent(Transform newParent) { parent = newParent; newParent.children.Add(this); }
        internal string path => parent?.path + "/" + name;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;
        public void AddForce(Vector2 addedForce) => force += addedForce;
    }

    /// <summary>A box of the given size centred on its object; every collider is a trigger.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Any two boxes get trigger messages here, even with no Rigidbody2D on either, whereas
        /// Unity needs one on at least one of them.
        /// </summary>
        internal bool Overlaps(Collider2D other) =>
            MathF.Abs(transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x &&
            MathF.Abs(transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
    }

    public class Sprite
    {
        public string name;
        public override string ToString() => name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioSource : Component
    {
        /// <summary>Host lever: how often the sound was played (nothing is heard; one play lasts a second).</summary>
        public int timesPlayed;
        float playingUntil = float.MinValue;
        public bool isPlaying => Time.time < playingUntil;
        public void Play() { timesPlayed++; playingUntil = Time.time + 1; }
    }

    /// <summary>Host lever: the scene builders, the objects of the active scene, and one frame.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;
        internal static string pendingScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Drops every object and builds the named scene at once.</summary>
        public static void Load(string scene)
        {
            objects.Clear();
            touching.Clear();
            pendingScene = null;
            activeScene = scene;
            scenes[scene]();
        }

        /// <summary>
        /// Only Start, FixedUpdate, Update and the two trigger messages are ever called here, and
        /// FixedUpdate runs exactly once per frame whenever timeScale is above 0, rather than on a
        /// fixed step of its own as in Unity.
        /// </summary>
        public static void Frame()
        {
            Input.NextFrame();
            List<MonoBehaviour> scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                scripts.ForEach(s => Call(s, "FixedUpdate"));
                Physics();
            }
            scripts.ForEach(s => Call(s, "Update"));
            if (pendingScene != null) Load(pendingScene);
            Time.time += Time.deltaTime;
        }

        static void Physics()
        {
            foreach (Rigidbody2D body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // No gravity or drag is applied, and force acts as acceleration on a mass-1 body,
                // whereas Unity's Rigidbody2D falls under gravity by default.
                body.velocity += body.force * Time.deltaTime;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> boxes = objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    bool overlapping = boxes[i].Overlaps(boxes[j]);
                    if (overlapping == touching.Contains((boxes[i], boxes[j]))) continue;
                    if (overlapping) touching.Add((boxes[i], boxes[j]));
                    else touching.Remove((boxes[i], boxes[j]));
                    string message = overlapping ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    SendTo(boxes[i], message, boxes[j]);
                    SendTo(boxes[j], message, boxes[i]);
                }
            }
        }

        static void SendTo(Collider2D box, string message, Collider2D other)
        {
            foreach (MonoBehaviour script in box.gameObject.components.OfType<MonoBehaviour>()) Call(script, message, other);
        }

        /// <summary>Calls a script's method by name, as Unity does, whether it is private or not.</summary>
        static void Call(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && this == s;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        public static Scene GetSceneByName(string name) => new Scene { name = name };
    }
}

namespace UnityEngine.UI
{
    // The scripts only name this namespace; a type keeps it visible to them.
    internal class Namespace { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }
}
