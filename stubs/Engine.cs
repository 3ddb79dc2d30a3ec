// Stand-in for Unity's player loop, scenes, resources, time, input and console. Engine is the
// stand-in's own class, for the start and the tests: register scenes and resources, run frames,
// press a key.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public Object target;
            public string method;
            public double due;
            public float repeat;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static List<Timer> destroys = new List<Timer>();
        internal static bool loading;
        internal static double time;
        internal static KeyCode pressed, down;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Every object of the scene, active or not.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Keeps obj for Resources.Load; a GameObject leaves the scene and becomes a prefab.
        /// </summary>
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject g)
            {
                Remove(g, false);
            }
            resources[path] = obj;
        }

        /// <summary>
        /// The back key or another key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Destroys every object, builds the scene, wakes it and runs its first frame.
        /// </summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
            {
                Remove(g);
            }
            invokes.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null)
                {
                    Wake(g);
                }
            }
            Frame();
        }

        internal static void Frame()
        {
            down = pressed;
            pressed = KeyCode.None;
            foreach (MonoBehaviour b in Behaviours(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            Physics.Step();
            foreach (MonoBehaviour b in Behaviours(true))
            {
                Call(b, "Update");
            }
            Due(invokes, t => Call((MonoBehaviour)t.target, t.method));
            foreach (MonoBehaviour b in Behaviours(true))
            {
                Call(b, "LateUpdate");
            }
            Due(destroys, t => Object.Destroy(t.target));
            down = KeyCode.None;
            time += Time.deltaTime;
        }

        static void Due(List<Timer> timers, Action<Timer> run)
        {
            foreach (Timer t in timers.FindAll(t => t.due <= time + 1e-4))
            {
                if (t.repeat > 0)
                {
                    t.due += t.repeat;
                }
                else
                {
                    timers.Remove(t);
                }
                if (!t.target.destroyed)
                {
                    run(t);
                }
            }
        }

        static List<MonoBehaviour> Behaviours(bool started)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour b && b.enabled && b.awoken && b.started == started)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Later(Object obj, float t)
        {
            destroys.Add(new Timer { target = obj, due = time + t });
        }

        /// <summary>
        /// Calls Awake on each script of the active part of g that has not had it.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                Wake(t.gameObject);
            }
        }

        internal static void Remove(GameObject g, bool destroy = true)
        {
            objects.Remove(g);
            g.destroyed |= destroy;
            foreach (Component c in g.components)
            {
                c.destroyed |= destroy;
            }
            foreach (Transform t in g.transform.children)
            {
                Remove(t.gameObject, destroy);
            }
        }

        /// <summary>
        /// Calls a message by name, private ones too; an exception is printed and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (b.destroyed)
            {
                return;
            }
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.05f; }
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key == Engine.down;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The current folder, unless a test sets another.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Does nothing: there is no renderer.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>
    /// Stand-in for the device: it prints a line for each vibration.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld: Vibrate");
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// An empty placeholder: the scripts name this namespace in using directives and use nothing
    /// from it.
    /// </summary>
    public static class Placeholder
    {
    }
}
