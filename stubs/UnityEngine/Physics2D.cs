// Stand-in for Unity's 2D physics: Collider2D, BoxCollider2D, Physics2D point queries and trigger messages (axis-aligned boxes, no rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;

        public bool isTrigger { get; set; }

        public Collider2D()
        {
            Physics2D.Init();
        }

        // The world rectangle as min and max corners.
        internal virtual void WorldRect(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position;
            min = max = new Vector2(p.x, p.y);
        }

        public bool OverlapPoint(Vector2 point)
        {
            WorldRect(out Vector2 min, out Vector2 max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            WorldRect(out Vector2 a0, out Vector2 a1);
            other.WorldRect(out Vector2 b0, out Vector2 b1);
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        // Centre = position; extent = size * |lossyScale|.
        internal override void WorldRect(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            float cx = p.x, cy = p.y;
            float hw = System.Math.Abs(size.x * s.x) / 2f, hh = System.Math.Abs(size.y * s.y) / 2f;
            min = new Vector2(cx - hw, cy - hh);
            max = new Vector2(cx + hw, cy + hh);
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Contacts alive after the last frame, keyed by the two collider ids (smaller first).
        static readonly Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static Physics2D()
        {
            EngineLoop.Frame += Step;
            EngineLoop.ResetAll += () => contacts.Clear();
        }

        // Makes sure the per-frame trigger step is hooked up before the first collider exists.
        internal static void Init() { }

        static List<Collider2D> Enabled()
        {
            return Registry<Collider2D>.Active();
        }

        // Enabled colliders on active objects in layerMask whose world rectangle holds point, by increasing z.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> hits = Enabled().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point));
            hits.Sort((a, b) => a.transform.position.z != b.transform.position.z ? a.transform.position.z.CompareTo(b.transform.position.z) : a.id.CompareTo(b.id));
            return hits.ToArray();
        }

        // One frame: enter for new overlapping pairs, stay for kept ones, exit for pairs that ended
        // (moved apart, disabled, deactivated or destroyed). Both objects get each message.
        static void Step()
        {
            List<Collider2D> live = Enabled();
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    if (a.id > b.id) { Collider2D t = a; a = b; b = t; }
                    now[(a.id, b.id)] = (a, b);
                }
            }
            var exits = new List<(Collider2D a, Collider2D b)>();
            foreach (var kv in contacts)
            {
                if (!now.ContainsKey(kv.Key)) exits.Add(kv.Value);
            }
            var current = new List<KeyValuePair<(int, int), (Collider2D a, Collider2D b)>>(now);
            var known = new HashSet<(int, int)>(contacts.Keys);
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;

            foreach (var p in exits) Send("OnTriggerExit2D", p.a, p.b);
            foreach (var kv in current)
            {
                Send(known.Contains(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", kv.Value.a, kv.Value.b);
            }
        }

        static void Send(string message, Collider2D a, Collider2D b)
        {
            if (a != null) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b != null) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
