// A plain stand-in for the Unity engine: colliders, overlaps and rays, with no solver. Each
// collider is a core box (a point for a sphere, an upright segment for a capsule) grown by a
// radius; boxes stay axis-aligned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Collision {
        public Collider collider;
    }

    public abstract class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal abstract void Core(out Vector3 min, out Vector3 max, out float radius);

        internal float Distance(Vector3 p) {
            Vector3 min, max;
            float r;
            Core(out min, out max, out r);
            return Gap(min, max, p, p) - r;
        }

        internal static float Gap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB) {
            float dx = Math.Max(0f, Math.Max(minA.x, minB.x) - Math.Min(maxA.x, maxB.x));
            float dy = Math.Max(0f, Math.Max(minA.y, minB.y) - Math.Min(maxA.y, maxB.y));
            float dz = Math.Max(0f, Math.Max(minA.z, minB.z) - Math.Min(maxA.z, maxB.z));
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit();
            // The distance along the ray is convex: find its least value, then the first entry.
            float lo = 0f, hi = maxDistance;
            for (int i = 0; i < 60; i++) {
                float a = lo + (hi - lo) / 3f, b = hi - (hi - lo) / 3f;
                if (Distance(ray.GetPoint(a)) <= Distance(ray.GetPoint(b)))
                    hi = b;
                else
                    lo = a;
            }
            float nearest = (lo + hi) / 2f;
            if (Distance(ray.GetPoint(nearest)) > 0f)
                return false;
            lo = 0f;
            // An origin already inside the collider gives a hit at distance 0 here. Unity's
            // Collider.Raycast does not report a collider that the ray starts inside.
            hi = Distance(ray.origin) > 0f ? nearest : 0f;
            for (int i = 0; i < 40 && hi > 0f; i++) {
                float m = (lo + hi) / 2f;
                if (Distance(ray.GetPoint(m)) > 0f)
                    lo = m;
                else
                    hi = m;
            }
            float d = hi;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
    }

    public class SphereCollider : Collider {
        public float radius = 0.5f;

        internal override void Core(out Vector3 min, out Vector3 max, out float r) {
            min = max = worldCenter;
            r = radius;
        }
    }

    /// <summary>An upright capsule.</summary>
    public class CapsuleCollider : Collider {
        public float radius = 0.5f;
        public float height = 2f;

        internal override void Core(out Vector3 min, out Vector3 max, out float r) {
            Vector3 c = worldCenter;
            float half = Math.Max(0f, height / 2f - radius);
            min = new Vector3(c.x, c.y - half, c.z);
            max = new Vector3(c.x, c.y + half, c.z);
            r = radius;
        }
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Size and radius ignore the transform's scale, whereas Unity scales colliders with their
        /// transform.
        /// </summary>
        internal override void Core(out Vector3 min, out Vector3 max, out float r) {
            Vector3 c = worldCenter;
            min = c - size / 2f;
            max = c + size / 2f;
            r = 0f;
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>Adds force / mass over one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
    }

    /// <summary>Moves on the ground plane; it is not a collider here.</summary>
    public class CharacterController : Component {
        public bool SimpleMove(Vector3 speed) {
            transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            // Always reports true, with no gravity applied. Unity applies gravity in SimpleMove
            // and returns whether the controller ends on the ground.
            return true;
        }
    }

    public static class Physics {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the bodies, then sends the enter messages of the overlaps that begin.</summary>
        internal static void Step(float deltaTime) {
            // Only velocity moves a body here, with no gravity, drag or collision response. A
            // Unity Rigidbody falls under gravity by default.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (body.velocity.sqrMagnitude > 0f)
                    body.transform.position += body.velocity * deltaTime;

            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            bool[] moving = colliders.Select(HasBody).ToArray();
            var cores = colliders.Select(c => { c.Core(out Vector3 min, out Vector3 max, out float r); return (min, max, r); }).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var entering = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++) {
                Collider a = colliders[i];
                for (int j = i + 1; j < colliders.Length; j++) {
                    Collider b = colliders[j];
                    if (!moving[i] && !moving[j])
                        continue;
                    if (Collider.Gap(cores[i].min, cores[i].max, cores[j].min, cores[j].max) < cores[i].r + cores[j].r) {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                            entering.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entering) {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger);
                Tell(b, a, trigger);
            }
        }

        static void Tell(Collider self, Collider other, bool trigger) {
            foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Application.Send(mb, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision { collider = other });
        }

        static bool HasBody(Collider c) {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null)
                    return true;
            return false;
        }
    }
}
