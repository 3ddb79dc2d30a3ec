// Stand-in for Unity's physics: plain overlaps of upright boxes, with no blocking and no forces.
// Each frame a trigger sends OnTriggerStay for what it overlaps and OnTriggerExit once they part; a
// rigidbody's solid collider that starts to overlap another sends OnCollisionEnter to both.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 min, max;

        internal virtual Vector3 extents
        {
            get { return Vector3.zero; }
        }

        internal bool live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy; }
        }

        internal void Bounds()
        {
            Vector3 c = transform.position + center;
            min = c - extents;
            max = c + extents;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 extents
        {
            get { return size * 0.5f; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 extents
        {
            get { return new Vector3(radius, height / 2, radius); }
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 extents
        {
            get { return new Vector3(radius, height / 2, radius); }
        }

        /// <summary>
        /// Moves with no blocking, then reports each solid collider that it overlaps where the
        /// frame's physics step last found it. Standing still touches nothing.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!live || motion.x == 0 && motion.y == 0 && motion.z == 0)
            {
                return;
            }
            transform.position += motion;
            Bounds();
            foreach (Collider c in Physics.colliders)
            {
                if (!c.isTrigger && c.live && Physics.Meet(this, c))
                {
                    gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { transform = c.transform });
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Collision
    {
        public Transform transform;
    }

    public class ControllerColliderHit
    {
        public Transform transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static List<Collider> colliders = new List<Collider>();
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>
        /// The layer collision matrix of the project's settings.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        internal static bool Meet(Collider a, Collider b)
        {
            return a.gameObject != b.gameObject
                && !ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
                && a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        internal static void Step()
        {
            colliders = new List<Collider>();
            foreach (GameObject g in Engine.Objects)
            {
                foreach (Component c in g.components)
                {
                    if (c is Collider k && k.live)
                    {
                        k.Bounds();
                        colliders.Add(k);
                    }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.live || !b.live || !Meet(a, b))
                    {
                        continue;
                    }
                    // Here trigger pairs need no Rigidbody, and the collider that is not a trigger
                    // gets no message. Unity sends trigger messages only when one of the two has a
                    // Rigidbody, and it sends them to both objects. OnTriggerEnter is never sent
                    // here.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Stay(a, b, now);
                        Stay(b, a, now);
                    }
                    else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                    {
                        // Any Rigidbody counts here, and nothing is sent when the pair parts,
                        // unlike Unity, which sends OnCollisionExit.
                        now.Add((a, b));
                        if (!contacts.Contains((a, b)))
                        {
                            a.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = b.transform });
                            b.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = a.transform });
                        }
                    }
                }
            }
            foreach ((Collider a, Collider b) in contacts)
            {
                if (a.isTrigger && a.live && !now.Contains((a, b)))
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                }
            }
            contacts = now;
        }

        static void Stay(Collider trigger, Collider other, HashSet<(Collider, Collider)> now)
        {
            if (trigger.isTrigger)
            {
                now.Add((trigger, other));
                trigger.gameObject.SendMessage("OnTriggerStay", other);
            }
        }

        /// <summary>
        /// The nearest solid collider along the ray within the distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = ray.direction * (1 / Vector3.Distance(ray.direction, Vector3.zero));
            float best = maxDistance;
            foreach (Collider c in colliders)
            {
                // Triggers are skipped here, unlike Unity, whose default settings let raycasts hit
                // triggers. hitInfo gets only the transform, without Unity's point, normal or
                // distance.
                if (c.isTrigger || !c.live)
                {
                    continue;
                }
                c.Bounds();
                float enter = 0, exit = best;
                for (int k = 0; k < 3; k++)
                {
                    float t1 = (c.min[k] - ray.origin[k]) / d[k], t2 = (c.max[k] - ray.origin[k]) / d[k];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter > 0)
                {
                    best = enter;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
