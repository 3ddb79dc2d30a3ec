// Stand-in for Unity's values (Vector3, Quaternion, Color), materials and renderers, Animator,
// AudioSource, Camera and the UI's Text, InputField and Toggle: plain data, with no drawing and no
// sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 down
        {
            get { return new Vector3(0, -1, 0); }
        }

        /// <summary>
        /// In this stub any index other than 0 or 1 gives z, and there is no setter; Unity's
        /// indexer throws for an index outside 0 to 2 and can also set a component.
        /// </summary>
        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    /// <summary>
    /// Holds a turn about y in degrees: every turn in the scripts is about y.
    /// </summary>
    public struct Quaternion
    {
        internal float y;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        /// <summary>
        /// This stub compares exactly; Unity's Color == also counts nearly equal colours as equal.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
        public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);

        public Material(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// material gives, on first read, this renderer's own copy of the shared material, named
    /// "NAME (Instance)".
    /// </summary>
    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        public Material material
        {
            get
            {
                if (!own)
                {
                    sharedMaterial = new Material(sharedMaterial.name + " (Instance)") { color = sharedMaterial.color };
                    own = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                own = false;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> values = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            values[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Objects)
                {
                    // This stub does not check the camera's enabled flag; Unity's Camera.main
                    // takes the first enabled camera tagged MainCamera.
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null)
                    {
                        return g.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }
}
