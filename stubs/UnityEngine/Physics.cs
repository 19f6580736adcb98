// A plain stand-in for the Unity engine's physics: bodies that move by their velocity, axis-aligned boxes
// that overlap, and rays cast at them. No gravity, no real collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }
    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public float mass = 1, drag, angularDrag;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        internal Vector3 velocity, spin;

        bool Frozen => constraints == RigidbodyConstraints.FreezeAll;
        public Quaternion rotation => transform.rotation;

        public void MovePosition(Vector3 position) { if (!Frozen) transform.position = position; }
        public void MoveRotation(Quaternion rotation) { if (!Frozen && !freezeRotation) transform.rotation = rotation; }

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode) =>
            spin += torque / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);

        internal void Step(float dt)
        {
            if (Frozen) velocity = spin = Vector3.zero;
            transform.position += velocity * dt;
            var angle = MathF.Sqrt(spin.sqrMagnitude) * dt;
            if (!freezeRotation && angle > 0)
                transform.rotation = Quaternion.From(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(spin.n), angle)) * transform.rotation;
            velocity *= Math.Max(0, 1 - drag * dt);
            spin *= Math.Max(0, 1 - angularDrag * dt);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box about its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        internal N.Vector3 Min => (transform.position + center - size / 2).n;
        internal N.Vector3 Max => (transform.position + center + size / 2).n;
    }

    public class Collision
    {
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 normal;
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static BoxCollider[] Boxes() => Host.objects.SelectMany(g => g.components.OfType<BoxCollider>()).ToArray();

        static bool Overlap(BoxCollider a, BoxCollider b) =>
            N.Vector3.Min(a.Max, b.Max) is var hi && N.Vector3.Max(a.Min, b.Min) is var lo && lo.X < hi.X && lo.Y < hi.Y && lo.Z < hi.Z;

        /// <summary>Moves every body, then tells both objects of each overlap that begins, lasts or ends.</summary>
        internal static void Step()
        {
            foreach (var rb in Host.objects.Select(g => g.GetComponent<Rigidbody>()).Where(rb => rb != null).ToArray())
                rb.Step(Time.deltaTime);
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if ((boxes[i].GetComponent<Rigidbody>() != null || boxes[j].GetComponent<Rigidbody>() != null) && Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var pair in now)
                Tell(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Except(now).ToArray())
                Tell(pair, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string phase)
        {
            var trigger = pair.a.isTrigger || pair.b.isTrigger;
            // In this stub, a lasting collision sends no OnCollisionStay; Unity sends it every
            // physics step while the contact lasts.
            if (!trigger && phase == "Stay") return;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                var rb = self.GetComponent<Rigidbody>();
                if (!trigger && phase == "Enter" && rb != null) rb.velocity = Vector3.zero;
                foreach (var c in self.gameObject.components.ToArray())
                    Host.Send(c, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision { transform = other.transform });
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            SphereCast(origin, 0, direction, out hitInfo);

        /// <summary>
        /// Hits the nearest box that the ray meets, each box widened by the radius across the ray (the code
        /// casts straight down), skipping boxes that hold the origin.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            N.Vector3 o = origin.n, d = direction.n, pad = radius * (N.Vector3.One - N.Vector3.Abs(d));
            foreach (var box in Boxes())
            {
                N.Vector3 lo = box.Min, hi = box.Max;
                if (o.X > lo.X && o.Y > lo.Y && o.Z > lo.Z && o.X < hi.X && o.Y < hi.Y && o.Z < hi.Z) continue;
                N.Vector3 t1 = (lo - pad - o) / d, t2 = (hi + pad - o) / d, near = N.Vector3.Min(t1, t2), far = N.Vector3.Max(t1, t2);
                float enter = Math.Max(0, Math.Max(near.X, Math.Max(near.Y, near.Z))), exit = Math.Min(far.X, Math.Min(far.Y, far.Z));
                if (enter <= exit && enter < best)
                {
                    best = enter;
                    // The normal is the box's up direction, whichever face the ray meets; Unity
                    // gives the normal of the surface at the hit point.
                    hitInfo.normal = box.transform.up;
                }
            }
            return best < float.PositiveInfinity;
        }
    }
}
