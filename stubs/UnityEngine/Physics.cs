// Stand-in for Unity's engine: sphere and box colliders in world space, the ray cast that a touch
// makes, trigger contacts (OnTriggerEnter), and the orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        public abstract Vector3 ClosestPoint(Vector3 point);

        /// <summary>Distance along the ray to where it meets this collider, or -1.</summary>
        internal abstract float Cast(Ray ray);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter => transform.TransformPoint(center);

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 d = point - worldCenter;
            return d.magnitude <= worldRadius ? point : worldCenter + d.normalized * worldRadius;
        }

        internal override float Cast(Ray ray)
        {
            Vector3 oc = ray.origin - worldCenter;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - Vector3.Dot(oc, oc) + worldRadius * worldRadius;
            if (disc < 0)
                return -1;
            float root = (float)Math.Sqrt(disc);
            // A ray whose origin lies inside the sphere gives distance 0 here, so it counts as a
            // hit. Unity's Raycast does not report colliders that contain the ray's origin.
            return -b - root >= 0 ? -b - root : -b + root >= 0 ? 0 : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box in world space: its centre, its three axes and the half size along each.</summary>
        void World(out Vector3 c, out Vector3[] axes, out float[] half)
        {
            Quaternion q = transform.rotation;
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            c = transform.TransformPoint(center);
            axes = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            half = new[] { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
        }

        public override Vector3 ClosestPoint(Vector3 point)
        {
            World(out Vector3 c, out Vector3[] axes, out float[] half);
            Vector3 result = c;
            for (int i = 0; i < 3; i++)
                result += axes[i] * Mathf.Clamp(Vector3.Dot(point - c, axes[i]), -half[i], half[i]);
            return result;
        }

        internal override float Cast(Ray ray)
        {
            World(out Vector3 c, out Vector3[] axes, out float[] half);
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], c - ray.origin), f = Vector3.Dot(axes[i], ray.direction);
                if (Math.Abs(f) < 1e-6f)
                {
                    if (Math.Abs(e) > half[i])
                        return -1;
                    continue;
                }
                float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || far < 0 ? -1 : Math.Max(near, 0);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static Dictionary<Collider, List<Collider>> contacts = new Dictionary<Collider, List<Collider>>();

        /// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float nearest = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                float t = c.Cast(ray);
                if (t >= 0 && t < nearest)
                {
                    nearest = t;
                    hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Each frame: a trigger that starts to overlap a collider gets OnTriggerEnter with it.</summary>
        internal static void Simulate()
        {
            List<Collider> all = Colliders();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
            {
                List<Collider> now = all.Where(c => c.gameObject != trigger.gameObject && Overlap(trigger, c)).ToList();
                contacts.TryGetValue(trigger, out List<Collider> before);
                contacts[trigger] = now;
                // Only the trigger's own object gets OnTriggerEnter here, and neither object needs
                // a Rigidbody. Unity also sends the message to the other collider's object, needs
                // a Rigidbody on one of the two, and sends OnTriggerStay and OnTriggerExit, which
                // this stub never sends.
                foreach (Collider c in now.Where(c => before == null || !before.Contains(c)))
                    trigger.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
            }
            foreach (Collider gone in contacts.Keys.Except(all).ToList())
                contacts.Remove(gone);
        }

        static List<Collider> Colliders() => EngineHost.LiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>A sphere against a sphere or a box; two boxes are not tested.</summary>
        static bool Overlap(Collider a, Collider b)
        {
            if (b is SphereCollider s)
                return Vector3.Distance(a.ClosestPoint(s.worldCenter), s.worldCenter) <= s.worldRadius;
            return a is SphereCollider && Overlap(b, a);
        }
    }

    /// <summary>An orthographic camera, the only kind the game uses.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any camera found is returned here, whereas Unity's Camera.main looks only for a camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation *
            new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((p.x / halfWidth + 1) / 2 * Screen.width, (p.y / orthographicSize + 1) / 2 * Screen.height, p.z);
        }
    }
}
