// Stand-in for Unity's 2D physics, by plain geometry: circle and edge colliders, the trigger
// contacts of each frame, and raycasts. Two edges never touch each other, as in Box2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        /// <summary>Distance from the point to the collider's outline, negative inside.</summary>
        internal abstract float DistanceTo(Vector2 point);

        /// <summary>Distance along the ray to the collider, or -1 when the ray misses it.</summary>
        internal abstract float Cast(Vector2 origin, Vector2 direction);

        internal static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 Centre => transform.position;

        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        internal override float DistanceTo(Vector2 point) => (point - Centre).magnitude - WorldRadius;

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - Centre;
            float b = m.x * direction.x + m.y * direction.y, c = m.sqrMagnitude - WorldRadius * WorldRadius;
            if (c <= 0)
                return 0;
            float discriminant = b * b - c, t = -b - MathF.Sqrt(Math.Max(discriminant, 0));
            return discriminant < 0 || t < 0 ? -1 : t;
        }
    }

    /// <summary>A line through its points, placed by the transform.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        IEnumerable<(Vector2, Vector2)> Segments()
        {
            for (int i = 1; i < points.Length; i++)
                yield return (transform.TransformPoint(points[i - 1]), transform.TransformPoint(points[i]));
        }

        internal override float DistanceTo(Vector2 point) => Segments().Min(s =>
        {
            Vector2 edge = s.Item2 - s.Item1, w = point - s.Item1;
            float t = Mathf.Clamp((w.x * edge.x + w.y * edge.y) / Math.Max(edge.sqrMagnitude, 1e-9f), 0, 1);
            return (w - edge * t).magnitude;
        });

        internal override float Cast(Vector2 origin, Vector2 direction)
        {
            float nearest = -1;
            foreach ((Vector2 a, Vector2 b) in Segments())
            {
                Vector2 edge = b - a, w = a - origin;
                float denominator = Cross(direction, edge);
                if (Math.Abs(denominator) < 1e-9f)
                    continue;
                float t = Cross(w, edge) / denominator, s = Cross(w, direction) / denominator;
                if (t >= 0 && s >= 0 && s <= 1 && (nearest < 0 || t < nearest))
                    nearest = t;
            }
            return nearest;
        }
    }

    public struct RaycastHit2D
    {
        public float distance;
        public Collider2D collider;
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>The layer names the host set, by number.</summary>
        public static readonly string[] layerNames = new string[32];

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();

        /// <summary>Two enabled colliders that start to overlap send OnTriggerEnter2D to the
        /// behaviours of both objects.</summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            // Every overlapping pair on two different objects counts, with no isTrigger,
            // Rigidbody2D or layer collision check, and only entering is reported; Unity needs a
            // trigger and a Rigidbody2D in the pair, filters by the layer collision matrix and
            // also sends OnTriggerStay2D and OnTriggerExit2D.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                        touching.Add((colliders[i], colliders[j]));
            List<(Collider2D, Collider2D)> entered = touching.Where(pair => !contacts.Contains(pair)).ToList();
            contacts = touching;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                // Send skips disabled behaviours, whereas Unity also sends trigger messages to
                // disabled MonoBehaviours.
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b) => a is CircleCollider2D circle
            ? b.DistanceTo(circle.Centre) < circle.WorldRadius
            : b is CircleCollider2D other && a.DistanceTo(other.Centre) < other.WorldRadius;

        /// <summary>The nearest collider on the mask's layers that the ray meets within the
        /// distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 unit = direction / direction.magnitude;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D collider in Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
            {
                float t = collider.Cast(origin, unit);
                if (t >= 0 && t <= distance && t < hit.distance)
                    hit = new RaycastHit2D { distance = t, collider = collider };
            }
            // Only distance and collider are filled in; Unity's hit also carries point, normal and
            // fraction.
            return hit.collider == null ? default : hit;
        }
    }
}
