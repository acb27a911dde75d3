// Stand-in for the Unity engine: Rigidbody, colliders, Collision and a small physics step (gravity, ground, touches). No rendering; written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        /// <summary>
        /// angularVelocity is stored but Step never applies it, whereas Unity would rotate the body
        /// by it.
        /// </summary>
        public Vector3 angularVelocity;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual float Bottom => transform.position.y;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float Bottom => WorldCenter.y - WorldRadius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal Vector3[] Corners()
        {
            Vector3[] c = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 h = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                c[i] = transform.TransformPoint(center + Vector3.Scale(h, size));
            }
            return c;
        }

        internal Vector3 Closest(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center;
            Vector3 h = size * 0.5f;
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return transform.TransformPoint(l + center);
        }

        internal override float Bottom
        {
            get
            {
                float y = float.MaxValue;
                foreach (Vector3 c in Corners())
                {
                    y = Math.Min(y, c.y);
                }
                return y;
            }
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            rigidbody = other.GetComponent<Rigidbody>();
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        // The game's units are large: a ball dropped from y = 10 lands in about half a second.
        public static Vector3 gravity = new Vector3(0, -98f, 0);

        // Non-kinematic bodies fall, rest on the ground (y = 0) and report new touches to both sides.
        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy)
                {
                    colliders.AddRange(go.GetComponents<Collider>());
                }
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || go.destroyed || !go.activeInHierarchy || rb.isKinematic)
                {
                    rb?.touching.Clear();
                    continue;
                }
                Transform t = go.transform;
                if (rb.useGravity)
                {
                    rb.velocity += gravity * dt;
                }
                t.position += rb.velocity * dt;
                // Only the body's first collider counts here, where Unity also uses colliders on
                // child objects without their own body.
                Collider own = go.GetComponent<Collider>();
                float bottom = own != null ? own.Bottom : t.position.y;
                // Unity has no built-in ground plane; this stub adds one at y = 0 and also damps
                // horizontal speed there.
                if (bottom <= 0)
                {
                    t.position += Vector3.up * -bottom;
                    float keep = Math.Max(0, 1 - 3 * dt);
                    rb.velocity = new Vector3(rb.velocity.x * keep, Math.Max(rb.velocity.y, 0), rb.velocity.z * keep);
                }
                if (own == null || !own.enabled)
                {
                    rb.touching.Clear();
                    continue;
                }
                List<Collider> now = colliders.FindAll(c => c.enabled && !c.destroyed && !c.transform.IsChildOf(t) && !t.IsChildOf(c.transform) && Overlap(own, c));
                List<Collider> started = now.FindAll(c => !rb.touching.Contains(c));
                rb.touching.Clear();
                rb.touching.UnionWith(now);
                // Overlaps are only reported, never pushed apart, and only as OnCollisionEnter;
                // Unity also resolves the contact and sends OnCollisionStay and OnCollisionExit.
                foreach (Collider other in started)
                {
                    Send(go, new Collision(other));
                    Send(other.gameObject, new Collision(own));
                }
            }
        }

        static void Send(GameObject go, Collision collision)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Engine.Call(mb, "OnCollisionEnter", collision);
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa)
            {
                Vector3 c = sa.WorldCenter;
                if (b is SphereCollider sb)
                {
                    return Vector3.Distance(c, sb.WorldCenter) < sa.WorldRadius + sb.WorldRadius;
                }
                return b is BoxCollider bb && Vector3.Distance(bb.Closest(c), c) < sa.WorldRadius;
            }
            if (a is BoxCollider ba)
            {
                if (b is SphereCollider)
                {
                    return Overlap(b, a);
                }
                if (b is BoxCollider bb)
                {
                    // Boxes against boxes: their world bounds.
                    Vector3[] p = ba.Corners(), q = bb.Corners();
                    // A rotated box's axis-aligned bounds are larger than its shape, so it can
                    // touch where Unity's oriented test would not.
                    return Span(p, v => v.x, q) && Span(p, v => v.y, q) && Span(p, v => v.z, q);
                }
            }
            return false;
        }

        static bool Span(Vector3[] p, Func<Vector3, float> axis, Vector3[] q)
        {
            float pMin = float.MaxValue, pMax = float.MinValue, qMin = float.MaxValue, qMax = float.MinValue;
            foreach (Vector3 v in p)
            {
                pMin = Math.Min(pMin, axis(v));
                pMax = Math.Max(pMax, axis(v));
            }
            foreach (Vector3 v in q)
            {
                qMin = Math.Min(qMin, axis(v));
                qMax = Math.Max(qMax, axis(v));
            }
            return pMin < qMax && qMin < pMax;
        }
    }
}
