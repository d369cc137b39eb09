// Stand-in for the Unity engine: only the members that the game's scripts call, and the player loop that
// a host (example/Program.cs, the tests) drives one frame at a time. No rendering, physics or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side: the build list, the scene's objects, the stored PlayerPrefs, the key down and the frame.
    public static class Engine
    {
        public static string[] Levels = { };
        public static Action<string> Build = level => { };
        public static List<GameObject> Objects = new List<GameObject>();
        public static readonly SortedDictionary<string, int> Prefs = new SortedDictionary<string, int>();
        public static KeyCode Key;
        internal static int loading = -1;
        static float time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static List<MonoBehaviour> Live() => Objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        public static void Frame()
        {
            time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in Live()) b.Call("Update");
            var due = routines.Where(r => r.at <= time).ToList();
            routines.RemoveAll(due.Contains);
            // Coroutines of hidden owners still resume here, unlike Unity, which stops them when
            // the object is deactivated.
            foreach (var r in due.Where(r => Objects.Contains(r.owner.gameObject))) Resume(r.owner, r.routine);
            Key = KeyCode.None;
            if (loading < 0) return;
            Application.loadedLevel = loading;
            loading = -1;
            Objects = new List<GameObject>();
            routines.Clear();
            Build(Application.loadedLevelName);
        }
    }

    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Removes the object and everything under it at once, unlike Unity, which destroys at
            // the end of the frame; a component passed here is ignored.
            if (obj is GameObject go) Engine.Objects.RemoveAll(o => o.Under(go));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
        public AudioSource audio => GetComponent<AudioSource>();

        internal bool Under(GameObject go) => this == go || (transform.parent?.gameObject.Under(go) ?? false);

        /// <summary>
        /// Only sets the flag, unlike Unity: no OnEnable or OnDisable runs, and Awake doesn't run
        /// on first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Call("Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            if (!components.OfType<MonoBehaviour>().Select(b => b.Call(methodName, value)).ToList().Contains(true))
                Console.WriteLine($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal bool Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return m != null;
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        /// <summary>
        /// A world position that ignores the parent, unlike Unity, where a child moves with its
        /// parent.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform root => parent == null ? this : parent.root;
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public void Translate(Vector3 translation) => position = position + translation;

        /// <summary>
        /// Adds to each Euler angle separately, unlike Unity, which composes the rotation in local
        /// space.
        /// </summary>
        public void Rotate(float x, float y, float z) =>
            eulerAngles = new Vector3((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public class Collider : Component { }

    public class WheelCollider : Collider
    {
        public float rpm, steerAngle, brakeTorque;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until something clears it, unlike Unity, where it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.Key;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed 60 frames a second scaled by the time scale, whereas Unity measures the real
        /// frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.Prefs.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => Engine.Prefs[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName => Engine.Levels[loadedLevel];

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Engine.Levels.Length) Engine.loading = index;
            else Console.WriteLine($"Level {index} couldn't be loaded");
        }

        public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.Levels, name));
    }
}
