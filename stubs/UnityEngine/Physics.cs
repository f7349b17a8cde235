// Stand-in for the Unity engine: plain axis-aligned box physics (colliders, rigidbodies, rays, triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration and Impulse; this stub has only these two, and
    /// AddForce treats any mode other than Force as a direct change of velocity.
    /// </summary>
    public enum ForceMode { Force, VelocityChange }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalHalf => Vector3.one * 0.5f;
        internal Vector3 WorldCenter => transform.position + transform.rotation * Vector3.Scale(LocalCenter, transform.lossyScale);
        /// <summary>
        /// Extents ignore rotation, so every collider acts as an axis-aligned box, and a capsule
        /// becomes a box of radius by half-height by radius; Unity keeps rotated and round shapes.
        /// </summary>
        internal Vector3 WorldHalf => Physics.Abs(Vector3.Scale(transform.lossyScale, LocalHalf));
        internal static Vector3 Upright(float height, float radius) => new Vector3(radius, System.Math.Max(height / 2, radius), radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalf => size * 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalf => Upright(height, radius);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;
        public bool isGrounded;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalf => Upright(height, radius);

        /// <summary>
        /// Unity sweeps the controller and stops it at contacts. This stub applies the whole motion
        /// first and then pushes the controller out of solids, and isGrounded is true only when one
        /// of those pushes went upward.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            Vector3 v = Vector3.zero;
            isGrounded = Physics.Resolve(transform, Physics.Solids(transform), ref v);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool freezeRotation;
        internal Vector3 pending;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            pending += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass) : force;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        internal static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
        static float A(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        static Vector3 Set(Vector3 v, int i, float f)
        {
            if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
            return v;
        }

        static bool Overlap(Collider a, Collider b, out Vector3 d, out Vector3 o)
        {
            d = a.WorldCenter - b.WorldCenter;
            o = a.WorldHalf + b.WorldHalf - Abs(d);
            return o.x > 0 && o.y > 0 && o.z > 0;
        }

        static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        internal static List<Collider> Solids(Transform body)
        {
            var solids = new List<Collider>();
            foreach (Collider s in Engine.Active<Collider>())
                if (!s.isTrigger && s.GetComponent<Rigidbody>() == null && !Within(s.transform, body)) solids.Add(s);
            return solids;
        }

        // The solids the body already touches, as contacts are found at the start of a step.
        static List<Collider> Touching(Transform body, List<Collider> solids)
        {
            var touching = new List<Collider>();
            foreach (Collider s in solids)
                foreach (Collider me in body.GetComponents<Collider>())
                {
                    Overlap(me, s, out _, out Vector3 o);
                    if (!me.isTrigger && o.x > -0.01f && o.y > -0.01f && o.z > -0.01f) touching.Add(s);
                }
            return touching;
        }

        // Pushes the body out of solids; the velocity into a face is zeroed where the contact was there
        // at the start of the step, so a body keeps its speed for the step in which it hits.
        internal static bool Resolve(Transform body, List<Collider> solids, ref Vector3 v, List<Collider> touching = null)
        {
            bool up = false;
            for (int it = 0, moved = 1; it < 4 && moved > 0; it++)
            {
                moved = 0;
                foreach (Collider me in body.GetComponents<Collider>())
                {
                    if (me.isTrigger) continue;
                    foreach (Collider s in solids)
                    {
                        if (!Overlap(me, s, out Vector3 d, out Vector3 o)) continue;
                        int i = o.x < o.y ? (o.x < o.z ? 0 : 2) : (o.y < o.z ? 1 : 2);
                        float sign = A(d, i) < 0 ? -1 : 1;
                        body.position += Set(Vector3.zero, i, sign * A(o, i));
                        if (A(v, i) * sign < 0 && (touching == null || touching.Contains(s))) v = Set(v, i, 0);
                        up |= i == 1 && sign > 0;
                        moved++;
                    }
                }
            }
            return up;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in new List<Rigidbody>(Engine.Active<Rigidbody>()))
            {
                var solids = Solids(rb.transform);
                var touching = Touching(rb.transform, solids);
                rb.velocity += rb.pending;
                rb.pending = Vector3.zero;
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
                Vector3 v = rb.velocity;
                Resolve(rb.transform, solids, ref v, touching);
                rb.velocity = v;
            }
            var all = new List<Collider>(Engine.Active<Collider>());
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all)
            {
                if (!t.isTrigger) continue;
                // Here the other object needs a Rigidbody or a CharacterController for trigger
                // messages. Unity also sends them when only the trigger's own object has the
                // Rigidbody.
                foreach (Collider m in all)
                    if (m.gameObject != t.gameObject && (m.GetComponent<Rigidbody>() || m.GetComponent<CharacterController>())
                        && !now.Contains((m, t)) && Overlap(t, m, out _, out _)) now.Add((t, m));
            }
            var old = pairs;
            pairs = now;
            foreach (var (t, m) in old)
                if (!now.Contains((t, m)) && t && m && t.gameObject.activeInHierarchy && m.gameObject.activeInHierarchy) Send("OnTriggerExit", t, m);
            foreach (var (t, m) in now) Send(old.Contains((t, m)) ? "OnTriggerStay" : "OnTriggerEnter", t, m);
        }

        static void Send(string message, Collider t, Collider m)
        {
            t.gameObject.SendMessage(message, m, SendMessageOptions.DontRequireReceiver);
            m.gameObject.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);

        /// <summary>
        /// Trigger colliders are skipped here and in OverlapSphere, whereas Unity's default queries
        /// hit triggers. As in Unity, a box that contains the origin is not reported.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.Active<Collider>())
            {
                if (c.isTrigger) continue;
                Vector3 lo = c.WorldCenter - c.WorldHalf, hi = c.WorldCenter + c.WorldHalf;
                float near = 0, far = found ? hit.distance : maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = A(origin, i), d = A(dir, i), a = A(lo, i), b = A(hi, i);
                    inside &= o >= a && o <= b;
                    if (d == 0)
                    {
                        if (o < a || o > b) far = -1;
                        continue;
                    }
                    float t1 = (a - o) / d, t2 = (b - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near > far || inside) continue;
                hit = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
                found = true;
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var list = new List<Collider>();
            foreach (Collider c in Engine.Active<Collider>())
            {
                if (c.isTrigger) continue;
                Vector3 q = Vector3.Max(c.WorldCenter - c.WorldHalf, Vector3.Min(c.WorldCenter + c.WorldHalf, position));
                if ((q - position).magnitude <= radius) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
