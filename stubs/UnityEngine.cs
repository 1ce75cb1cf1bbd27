// Stand-in for the Unity engine: only the members the game's scripts use, and Engine, the host's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
#pragma warning disable 660, 661

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object o)
        {
            // Marks the object dead at once, along with only its own components; Unity waits until
            // the frame ends and also destroys child objects.
            o.destroyed = true;
            (o as GameObject)?.parts.ForEach(Destroy);
        }

        /// <summary>
        /// Takes only a GameObject here; Unity also accepts a component and keeps that component's
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal bool kept, active = true;
        internal readonly List<Component> parts = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public void SetActive(bool value) { active = value; }
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here, unlike Unity; scripts get it only from Engine.Load.
            T c = new T { gameObject = this, name = name };
            parts.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 up => new Vector3(0, 1, 0);
        public void SetParent(Transform p) { parent = p; }
        public Transform Find(string n) => Engine.objects.FirstOrDefault(g => g.transform.parent == this && g.name == n)?.transform;
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
        public static void print(object message) { Console.WriteLine(message); }
    }

    public class ScriptableObject : Object { }
    public class HideInInspectorAttribute : Attribute { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class SpriteRenderer : Component { public Sprite sprite; }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        /// <summary>
        /// Changes velocity at once with mass 1 and a 0.02-second step, where Unity waits for the
        /// physics step: a force of (0, 200) gives a velocity of (0, 4).
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * 0.02f; }
    }

    public class Collider2D : Behaviour
    {
        internal Collider2D touching;
        public bool IsTouching(Collider2D c) => touching == c && enabled && c.enabled;
    }

    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looping; Unity clears it
        /// when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { played.Add(c); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string n, bool value) { parameters[n] = value; }
        public void SetTrigger(string n) { parameters[n] = true; }
        public bool GetBool(string n) => parameters.GetValueOrDefault(n);
    }

    public record struct Color(float r, float g, float b);

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string n, Color c) { colors[n] = c; }
        public Color GetColor(string n) => colors.GetValueOrDefault(n);
    }

    public static class RenderSettings { public static Material skybox = new Material(); }
    public static class Random { static readonly System.Random r = new System.Random(); public static int Range(int min, int max) => r.Next(min, max); }
    public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

    public record WaitForSeconds(float seconds);

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Writable here so that a host or test can pick the platform; Unity's is read-only.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) { Console.WriteLine("Open " + url); }
    }

    public enum TouchPhase { Ended }
    public struct Touch { public int tapCount; public TouchPhase phase; }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unlike Unity's JsonUtility, this also reads and writes a top-level array.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object o) => JsonSerializer.Serialize(o, o.GetType(), options);
    }

    public static class Resources
    {
        /// <summary>
        /// A missing file throws here, where Unity returns null.
        /// </summary>
        public static T Load<T>(string path) => JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")));
    }

    // Kept in PlayerPrefs.json beside the program.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> saved;
        static Dictionary<string, string> Saved => saved ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => Saved.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key, string defaultValue) => Saved.GetValueOrDefault(key, defaultValue);
        /// <summary>
        /// Writes the file on every change, where Unity saves on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) { Saved[key] = value; Save(); }
        public static void DeleteAll() { Saved.Clear(); Save(); }
        static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Saved)); }
    }

    // The host's loop, not Unity API.
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> waiting = new();
        static double time;

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> gs) => gs.SelectMany(g => g.parts).OfType<MonoBehaviour>().ToList();

        // Messages reach private methods too, by name.
        static void Send(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public static void Load(int n)
        {
            objects.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(g => g.destroyed);
            int first = objects.Count;
            scenes[n]();
            var fresh = Behaviours(objects.Skip(first));
            foreach (var b in fresh) Send(b, "Awake");
            foreach (var b in fresh) Send(b, "Start");
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void Frame(float dt)
        {
            time += dt;
            foreach (var w in waiting.Where(w => w.wake <= time + 1e-6).ToList())
            {
                waiting.Remove(w);
                if (w.owner != null) Resume(w.owner, w.routine);
            }
            foreach (var b in Behaviours(objects.Where(g => g.activeSelf)))
                if (b != null && b.enabled) Send(b, "Update");
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.1); i++) Frame(0.1f);
        }

        // The other collider now touches the given one only.
        public static void Touch(Collider2D other, Collider2D given)
        {
            other.touching = given;
            foreach (var b in Behaviours(new[] { given.gameObject })) Send(b, "OnTriggerEnter2D", other);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once, where Unity finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(int n) { Engine.Load(n); }
    }
}
