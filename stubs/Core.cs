// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only what the game's scripts call and what the start needs to build a scene.
// Not Unity: there is no renderer, and every turn is about y.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Clones the whole hierarchy, pointing the scripts' references inside it at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); o is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(o) is Object v && map.ContainsKey(v))
                        {
                            f.SetValue(o, map[v]);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            if (!Engine.loading)
            {
                Engine.Wake(copy);
            }
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var c = (GameObject)g.MemberwiseClone();
            Engine.objects.Add(c);
            c.components = new List<Component>();
            map[g] = c;
            foreach (Component k in g.components)
            {
                var n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                if (n is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                c.components.Add(n);
                map[k] = n;
            }
            c.transform = (Transform)map[g.transform];
            c.transform.children = new List<Transform>();
            foreach (Transform child in g.transform.children)
            {
                GameObject cc = Copy(child.gameObject, map);
                cc.transform.parent = c.transform;
                c.transform.children.Add(cc.transform);
            }
            return c;
        }

        /// <summary>
        /// Removal here is immediate: the object is flagged destroyed and leaves the scene list at
        /// once. Unity delays the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.transform.SetParent(null);
                Engine.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Later(obj, t);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating here only runs Awake through Engine.Wake. Unity also calls OnEnable when an
        /// object becomes active and OnDisable when it is deactivated, which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.loading)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// While a scene is built, Awake waits until it is whole.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading)
            {
                Engine.Wake(this);
            }
            return c;
        }

        /// <summary>
        /// This stub compares the whole name; Unity's GameObject.Find reads a name containing "/"
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method on every script of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // In this stub a method no script has is silently skipped; Unity's SendMessage, by
            // default, logs an error when nothing receives it.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                Engine.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Timer { target = this, method = methodName, due = Engine.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Timer { target = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
        }

        /// <summary>
        /// No script here starts a coroutine, so there is nothing to stop.
        /// </summary>
        public void StopAllCoroutines()
        {
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum Space { World, Self }

    /// <summary>
    /// Position and a turn about y, local to the parent.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Transform parent { get; internal set; }

        float yaw
        {
            get { return localRotation.y + (parent == null ? 0 : parent.yaw); }
            set { localRotation.y = value - (parent == null ? 0 : parent.yaw); }
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            if (degrees == 0)
            {
                return v;
            }
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) + v.z * Math.Sin(a)), v.y, (float)(v.z * Math.Cos(a) - v.x * Math.Sin(a)));
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turn(localPosition, parent.yaw); }
            set { localPosition = parent == null ? value : Turn(value - parent.position, -parent.yaw); }
        }

        public Vector3 forward
        {
            get { return Turn(new Vector3(0, 0, 1), yaw); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// This stub matches only direct children by exact name; Unity's Transform.Find also
        /// accepts a "/" path to search deeper.
        /// </summary>
        public Transform Find(string n)
        {
            return children.Find(c => c.name == n);
        }

        /// <summary>
        /// Keeps the world position and turn.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            float y = yaw;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            position = pos;
            yaw = y;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0 || d.z != 0)
            {
                yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation.y += eulers.y;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : Turn(translation, yaw);
        }
    }
}
