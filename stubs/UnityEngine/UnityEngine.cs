// Stand-in for the Unity engine, which cannot run here: only the members the game's scripts call,
// and a small player loop that runs them the way the engine does. No rendering, no collision detection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Only sets a flag and the object stays in PlayerLoop.objects, unlike Unity, which removes
        /// it and its components at the end of the frame. Here a flagged script gets no further
        /// messages or coroutine steps, but flagging a GameObject leaves its scripts running.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;

        /// <summary>
        /// Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// No Awake or OnEnable is sent here, unlike Unity, which calls them inside AddComponent.
        /// The script's first message is Start on the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, steps = routine });
        }

        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, steps = (IEnumerator)method.Invoke(this, null), name = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }
    }

    public class Transform : Component
    {
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Adds the angles as they are, with no wrapping, so they can go negative or past 360,
        /// unlike Unity, whose eulerAngles stay within 0 to 360.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position;
        public Vector2 velocity;
        public bool isKinematic;
        Vector2 force;
        Vector2? moveTo;

        public void AddForce(Vector2 value)
        {
            force = force + value;
        }

        public void MovePosition(Vector2 value)
        {
            moveTo = value;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = velocity + (force + new Vector2(0, -9.81f)) * dt;
                position = position + velocity * dt;
            }
            position = moveTo ?? position;
            force = new Vector2(0, 0);
            moveTo = null;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public enum TouchPhase
    {
        Began,
        Stationary
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Set by the host: touches and keys last one frame, axis values until changed.
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(string name) => keys.Contains(name);
        /// <summary>
        /// An axis that was never set gives 0 here, unlike Unity, which throws for an axis missing
        /// from its input settings. Values also come back raw, without Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Screen
    {
        public static int width;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float realtimeSinceStartup;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class PlayerPrefs
    {
        // Lines of "key=value"; setting the file is a new launch that reads it afresh.
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    // The host's side of the engine: scene builders, the scene's objects, contacts and the frames.
    public static class PlayerLoop
    {
        public const float frameTime = 1f / 60f;
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string pending;
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(GameObject, GameObject, string)> contacts = new List<(GameObject, GameObject, string)>();
        static double time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string name;
            public double resumeAt;
        }

        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            scene = name;
            pending = null;
            if (builders.TryGetValue(name, out var build))
            {
                build();
            }
        }

        public static void Contact(GameObject a, GameObject b, bool begin)
        {
            var message = begin ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            contacts.Add((a, b, message));
            contacts.Add((b, a, message));
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.realtimeSinceStartup += frameTime;
            time += Time.deltaTime;
            foreach (var script in Scripts(objects).Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame with the frame's deltaTime here, unlike
                // Unity, which runs it on its own fixed step and may skip or repeat it within a
                // frame.
                Send(Scripts(objects), "FixedUpdate");
                foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
                {
                    body.Step(Time.deltaTime);
                }
                foreach (var (self, other, message) in contacts.ToList())
                {
                    Send(Scripts(new[] { self }), message, other.GetComponent<Collider2D>());
                }
                contacts.Clear();
            }
            Send(Scripts(objects), "Update");
            foreach (var routine in routines.Where(r => time + 1e-6 >= r.resumeAt).ToList())
            {
                routines.Remove(routine);
                Resume(routine);
            }
            Input.touches.Clear();
            Input.keys.Clear();
            if (pending != null)
            {
                Load(pending);
            }
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.owner.destroyed && routine.steps.MoveNext())
            {
                routine.resumeAt = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(routine);
            }
        }

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> from)
        {
            return from.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(List<MonoBehaviour> scripts, string message, params object[] args)
        {
            scripts.ForEach(s => Send(s, message, args));
        }

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!script.destroyed && method != null)
            {
                method.Invoke(script, method.GetParameters().Length > 0 ? args : null);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pending = sceneName;
        }
    }
}
