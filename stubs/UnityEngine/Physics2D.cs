// Stand-in for UnityEngine.Physics2D, Rigidbody2D, RigidbodyConstraints2D, Collider2D, BoxCollider2D, Collision2D,
// RaycastHit2D and LayerMask: a plain 2D world of axis-aligned boxes.
// Each fixed step (Simulate, called by Engine after FixedUpdate) a dynamic body gets gravity and drag, is pushed out
// of solid colliders it overlaps, then moves along x and then y and stops at the first solid (non-trigger) collider of another object in its way; a kinematic
// body just moves by its velocity. Then every pair of touching colliders with at least one body gets
// OnTriggerEnter2D/Stay2D/Exit2D (one of them a trigger) or OnCollisionEnter2D/Exit2D (both solid, one body
// dynamic), sent to the collider's object and to its body's object. Queries hit triggers, as Unity's default does.
// Layers collide with each other unless IgnoreLayerCollision (the project's layer collision matrix) parts them: then
// their colliders neither block nor touch. Queries ignore the matrix; a collider matches a mask when (mask & (1 << layer)) != 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1 }

    public struct LayerMask
    {
        int _mask;
        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int bits) => new LayerMask { _mask = bits };
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public float drag { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
    }

    public class Collider2D : Behaviour
    {
        // Host hook: the scene and prefabs set it, as the Unity inspector does.
        public bool isTrigger { get; set; }

        // The collider's world box; false for a collider without a shape.
        internal virtual bool WorldBox(out Physics2D.Box box)
        {
            box = default;
            return false;
        }

        internal Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        // Host hooks, in the collider's local space.
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override bool WorldBox(out Physics2D.Box box)
        {
            var t = transform;
            var scale = t.lossyScale;
            var center = t.TransformPoint(new Vector3(offset.x, offset.y, 0));
            var rotation = t.rotation;
            var ex = rotation * new Vector3(Math.Abs(size.x * scale.x) * 0.5f, 0, 0);
            var ey = rotation * new Vector3(0, Math.Abs(size.y * scale.y) * 0.5f, 0);
            box = new Physics2D.Box(center.x, center.y, Math.Abs(ex.x) + Math.Abs(ey.x), Math.Abs(ex.y) + Math.Abs(ey.y));
            return true;
        }
    }

    public class Collision2D
    {
        internal readonly Collider2D collider;
        internal readonly Rigidbody2D rigidbody;

        internal Collision2D(Collider2D collider, Rigidbody2D rigidbody)
        {
            this.collider = collider;
            this.rigidbody = rigidbody;
        }

        // As in Unity: the other side's body object when it has one, else its collider's object.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;
        internal float distance;

        public Collider2D collider => hitCollider;
        public static implicit operator bool(RaycastHit2D hit) => hit.hitCollider != null;
    }

    public static class Physics2D
    {
        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);

        // Overlap smaller than Skin is resting contact, not penetration; shapes closer than TouchGap touch.
        const float Skin = 0.001f;
        const float TouchGap = 0.01f;

        internal readonly struct Box
        {
            public readonly float minX, minY, maxX, maxY;
            public Box(float cx, float cy, float hx, float hy) { minX = cx - hx; maxX = cx + hx; minY = cy - hy; maxY = cy + hy; }
            Box(float minX, float minY, float maxX, float maxY, bool raw) { this.minX = minX; this.minY = minY; this.maxX = maxX; this.maxY = maxY; }
            public Box Shift(float dx, float dy) => new Box(minX + dx, minY + dy, maxX + dx, maxY + dy, true);
            public Box Grow(float gx, float gy) => new Box(minX - gx, minY - gy, maxX + gx, maxY + gy, true);
            public float Min(int axis) => axis == 0 ? minX : minY;
            public float Max(int axis) => axis == 0 ? maxX : maxY;
        }

        sealed class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Box box;
        }

        struct Contact
        {
            public Collider2D a, b;
            public Rigidbody2D bodyA, bodyB;
            public bool trigger;
        }

        // The layer pairs (smaller first) that the layer collision matrix parts.
        static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) _ignoredLayers.Add(key); else _ignoredLayers.Remove(key);
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return _ignoredLayers.Contains(la < lb ? (la, lb) : (lb, la));
        }

        // Touching pairs of the last step, keyed by the two colliders' instance ids (smaller first).
        static Dictionary<(int, int), Contact> _contacts = new Dictionary<(int, int), Contact>();

        // ---- the step ----

        internal static void Simulate(float dt)
        {
            var entries = new List<Entry>();
            var byBody = new Dictionary<Rigidbody2D, List<Entry>>(ReferenceEqualityComparer.Instance);
            foreach (var c in Engine.All<Collider2D>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || !c.WorldBox(out var box)) continue;
                var e = new Entry { collider = c, body = c.attachedRigidbody, box = box };
                entries.Add(e);
                if (e.body is null) continue;
                if (!byBody.TryGetValue(e.body, out var own)) byBody[e.body] = own = new List<Entry>();
                own.Add(e);
            }

            foreach (var rb in Engine.All<Rigidbody2D>())
            {
                // A body on an inactive object is out of the simulation and keeps no speed.
                if (!rb.gameObject.activeInHierarchy) { rb.velocity = new Vector2(0, 0); continue; }
                float vx = rb.velocity.x, vy = rb.velocity.y;
                if (!rb.isKinematic)
                {
                    vx += gravity.x * rb.gravityScale * dt;
                    vy += gravity.y * rb.gravityScale * dt;
                    if (rb.drag > 0) { float k = 1f / (1f + rb.drag * dt); vx *= k; vy *= k; }
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) vx = 0;

                byBody.TryGetValue(rb, out var mine);
                float px = 0, py = 0;
                if (!rb.isKinematic && mine != null) Depenetrate(mine, entries, rb, ref px, ref py, ref vx, ref vy);
                float mx = vx * dt, my = vy * dt;
                if (!rb.isKinematic && mine != null)
                {
                    if (mx != 0)
                    {
                        mx = Sweep(mine, entries, rb, 0, mx, out bool blocked);
                        if (blocked) vx = 0;
                        ShiftAll(mine, mx, 0);
                    }
                    if (my != 0)
                    {
                        my = Sweep(mine, entries, rb, 1, my, out bool blocked);
                        if (blocked) vy = 0;
                        ShiftAll(mine, 0, my);
                    }
                }
                else if (mine != null) ShiftAll(mine, mx, my);

                rb.velocity = new Vector2(vx, vy);
                mx += px; my += py;
                if (mx != 0 || my != 0)
                {
                    var p = rb.transform.position;
                    rb.transform.position = new Vector3(p.x + mx, p.y + my, p.z);
                }
            }

            SendContacts(entries);
        }

        // A dynamic body whose solid collider overlaps a static or kinematic solid collider (e.g. one enabled again
        // inside the ground) is pushed out the shorter way, as Unity's solver separates them; its speed into it stops.
        static void Depenetrate(List<Entry> mine, List<Entry> all, Rigidbody2D rb, ref float px, ref float py, ref float vx, ref float vy)
        {
            bool frozenX = (rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
            foreach (var a in mine)
            {
                if (a.collider.isTrigger) continue;
                foreach (var b in all)
                {
                    if (b.collider.isTrigger || (b.body != null && !b.body.isKinematic) || Ignored(a.collider, b.collider)) continue;
                    float left = b.box.minX - a.box.maxX, right = b.box.maxX - a.box.minX;
                    float down = b.box.minY - a.box.maxY, up = b.box.maxY - a.box.minY;
                    if (left >= -Skin || right <= Skin || down >= -Skin || up <= Skin) continue;
                    float dx = -left < right ? left : right, dy = -down < up ? down : up;
                    if (frozenX || Math.Abs(dy) <= Math.Abs(dx))
                    {
                        ShiftAll(mine, 0, dy);
                        py += dy;
                        if (vy * dy < 0) vy = 0;
                    }
                    else
                    {
                        ShiftAll(mine, dx, 0);
                        px += dx;
                        if (vx * dx < 0) vx = 0;
                    }
                }
            }
        }

        static void ShiftAll(List<Entry> mine, float dx, float dy)
        {
            foreach (var e in mine) e.box = e.box.Shift(dx, dy);
        }

        // How far the body's solid colliders may move by 'move' along the axis (0 = x, 1 = y) before one
        // touches a solid collider of another object. Shapes that already overlap don't block (they separate).
        static float Sweep(List<Entry> mine, List<Entry> all, Rigidbody2D rb, int axis, float move, out bool blocked)
        {
            blocked = false;
            float allowed = move;
            int other = 1 - axis;
            foreach (var a in mine)
            {
                if (a.collider.isTrigger) continue;
                foreach (var b in all)
                {
                    if (ReferenceEquals(b.body, rb) || b.collider.isTrigger || Ignored(a.collider, b.collider)) continue;
                    float side = Math.Min(a.box.Max(other), b.box.Max(other)) - Math.Max(a.box.Min(other), b.box.Min(other));
                    if (side <= Skin) continue;
                    float lo = b.box.Min(axis) - a.box.Max(axis), hi = b.box.Max(axis) - a.box.Min(axis);
                    if (lo < -Skin && hi > Skin) continue;
                    if (move > 0 && lo >= -Skin && lo < allowed) { allowed = Math.Max(0, lo); blocked = true; }
                    else if (move < 0 && hi <= Skin && hi > allowed) { allowed = Math.Min(0, hi); blocked = true; }
                }
            }
            return allowed;
        }

        static bool Touching(Box a, Box b) =>
            a.minX <= b.maxX + TouchGap && b.minX <= a.maxX + TouchGap && a.minY <= b.maxY + TouchGap && b.minY <= a.maxY + TouchGap;

        static void SendContacts(List<Entry> entries)
        {
            var now = new List<((int, int) key, Contact contact)>();
            for (int i = 0; i < entries.Count; i++)
            {
                var a = entries[i];
                if (a.body is null) continue;
                for (int j = 0; j < entries.Count; j++)
                {
                    var b = entries[j];
                    if (j == i || ReferenceEquals(a.body, b.body) || (!(b.body is null) && j < i) || Ignored(a.collider, b.collider)) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    // Solid contacts need a dynamic body; a kinematic body only meets triggers.
                    if (!trigger && a.body.isKinematic && (b.body is null || b.body.isKinematic)) continue;
                    if (!Touching(a.box, b.box)) continue;
                    var contact = new Contact { a = a.collider, b = b.collider, bodyA = a.body, bodyB = b.body, trigger = trigger };
                    int ia = a.collider.instanceId, ib = b.collider.instanceId;
                    now.Add((ia < ib ? (ia, ib) : (ib, ia), contact));
                }
            }

            var before = _contacts;
            _contacts = new Dictionary<(int, int), Contact>();
            var stays = new List<(Contact contact, bool had)>();
            foreach (var (key, contact) in now)
            {
                if (before.TryGetValue(key, out var old) && old.trigger == contact.trigger)
                {
                    before.Remove(key);
                    stays.Add((contact, true));
                }
                else stays.Add((contact, false));
                _contacts[key] = contact;
            }

            // Pairs that no longer touch, or whose collider was disabled, deactivated or destroyed.
            foreach (var old in before.Values)
                Send(old, old.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");

            foreach (var (contact, had) in stays)
            {
                // A handler earlier in this step may have switched one of them off: the next step sends its exit.
                if (!contact.a.Live || !contact.b.Live)
                {
                    if (!had) _contacts.Remove(Key(contact));
                    continue;
                }
                if (contact.trigger) Send(contact, had ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else if (!had) Send(contact, "OnCollisionEnter2D");
            }
        }

        static (int, int) Key(Contact c)
        {
            int ia = c.a.instanceId, ib = c.b.instanceId;
            return ia < ib ? (ia, ib) : (ib, ia);
        }

        static void Send(Contact c, string message)
        {
            Deliver(c.a, c.bodyA, message, c.trigger ? c.b : (object)new Collision2D(c.b, c.bodyB));
            Deliver(c.b, c.bodyB, message, c.trigger ? c.a : (object)new Collision2D(c.a, c.bodyA));
        }

        // Unity sends a contact message to the collider's object and also to its body's object when that is another.
        static void Deliver(Collider2D self, Rigidbody2D body, string message, object other)
        {
            if (self.destroyed) return;
            var go = self.gameObject;
            if (go.activeInHierarchy) go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Nearest(Cast(origin, 0, 0, 0, direction, distance, layerMask));

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, 0, 0, 0, direction, distance, layerMask).ToArray();

        // The box turned by 'angle' degrees is taken by its axis-aligned bounds (exact for multiples of 90).
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            double rad = angle * Math.PI / 180;
            float cos = (float)Math.Abs(Math.Cos(rad)), sin = (float)Math.Abs(Math.Sin(rad));
            float hx = Math.Abs(size.x) * 0.5f, hy = Math.Abs(size.y) * 0.5f;
            return Nearest(Cast(origin, cos * hx + sin * hy, sin * hx + cos * hy, 0, direction, distance, layerMask));
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, 0, 0, Math.Abs(radius), direction, distance, layerMask).ToArray();

        static RaycastHit2D Nearest(List<RaycastHit2D> hits) => hits.Count > 0 ? hits[0] : default;

        // Sweeps a point, a box (half size hx, hy) or a circle (radius) from origin along direction for distance
        // and returns every enabled collider on an active object in the mask that it meets, nearest first.
        // A zero direction or distance is an overlap test at the origin; a shape starting inside a collider
        // hits it at distance 0.
        static List<RaycastHit2D> Cast(Vector2 origin, float hx, float hy, float radius, Vector2 direction, float distance, int layerMask)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = 0, dy = 0, reach = 0;
            if (len > 1e-6f && distance > 0)
            {
                dx = direction.x / len; dy = direction.y / len;
                reach = float.IsInfinity(distance) ? 1e6f : distance;
            }
            var hits = new List<RaycastHit2D>();
            foreach (var c in Engine.All<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.enabled || !c.gameObject.activeInHierarchy || !c.WorldBox(out var box)) continue;
                var grown = box.Grow(hx, hy);
                float t = radius > 0 ? RayRoundedBox(origin.x, origin.y, dx, dy, reach, grown, radius) : RayBox(origin.x, origin.y, dx, dy, reach, grown);
                if (t >= 0) hits.Add(new RaycastHit2D { hitCollider = c, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Distance along the ray at which it first is inside the box, or -1.
        static float RayBox(float ox, float oy, float dx, float dy, float reach, Box b)
        {
            float t0 = 0, t1 = reach;
            if (!Slab(ox, dx, b.minX, b.maxX, ref t0, ref t1)) return -1;
            if (!Slab(oy, dy, b.minY, b.maxY, ref t0, ref t1)) return -1;
            return t0;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        // A circle meets a box where its center meets the box grown by the radius with rounded corners.
        static float RayRoundedBox(float ox, float oy, float dx, float dy, float reach, Box b, float r)
        {
            float best = -1;
            void Take(float t) { if (t >= 0 && (best < 0 || t < best)) best = t; }
            Take(RayBox(ox, oy, dx, dy, reach, b.Grow(r, 0)));
            Take(RayBox(ox, oy, dx, dy, reach, b.Grow(0, r)));
            Take(RayCircle(ox, oy, dx, dy, reach, b.minX, b.minY, r));
            Take(RayCircle(ox, oy, dx, dy, reach, b.minX, b.maxY, r));
            Take(RayCircle(ox, oy, dx, dy, reach, b.maxX, b.minY, r));
            Take(RayCircle(ox, oy, dx, dy, reach, b.maxX, b.maxY, r));
            return best;
        }

        static float RayCircle(float ox, float oy, float dx, float dy, float reach, float cx, float cy, float r)
        {
            float px = ox - cx, py = oy - cy;
            float c = px * px + py * py - r * r;
            if (c <= 0) return 0;
            float b = px * dx + py * dy;
            float disc = b * b - c;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 && t <= reach ? t : -1;
        }
    }
}
