// Stand-in for the engine (UnityEngine): plain 2D physics (bodies, circle and box colliders). Each
// physics step (0.02 s) moves the bodies by their forces, gravity and velocity, keeps solid
// colliders apart (a body's velocity is reflected off what it hits, with no loss), and tells the
// scripts which colliders began, kept or stopped touching. Boxes stay axis-aligned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider : Component
    {
        /// <summary>
        /// Size and center sit on every 3D collider here, while Unity has them only on BoxCollider;
        /// no 3D collider ever collides or sends messages in this stub.
        /// </summary>
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        static int lastId;
        internal readonly int id = ++lastId;
        public bool isTrigger;

        static Collider2D() { Physics2DWorld.Hook(); }

        /// <summary>The world box (z size 0), from the transform's position and lossy scale.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The body that moves this collider: on its own object or the nearest parent.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float d = 2f * worldRadius;
                return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        /// <summary>Points away from the other collider, towards the one receiving the message.</summary>
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;
        /// <summary>Linear drag: each step the velocity is damped by 1 / (1 + step × drag).</summary>
        public float drag;
        internal Vector2 pendingForce;
        internal float pendingTorque;

        static Rigidbody2D() { Physics2DWorld.Hook(); }

        /// <summary>A kinematic body ignores forces, torque and gravity (it still moves by its velocity).</summary>
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity = velocity + force / Mass;
            else pendingForce = pendingForce + force;
        }

        public void AddRelativeForce(Vector2 force) { AddRelativeForce(force, ForceMode2D.Force); }

        public void AddRelativeForce(Vector2 force, ForceMode2D mode) { AddForce((Vector2)(transform.rotation * (Vector3)force), mode); }

        public void AddTorque(float torque)
        {
            if (!isKinematic) pendingTorque += torque;
        }

        internal float Mass { get { return Math.Max(mass, 1e-4f); } }

        /// <summary>Moment of inertia from the body's first collider (a disc or a plate); 1 per unit of mass without one.</summary>
        internal float Inertia
        {
            get
            {
                // Inertia comes from the first collider alone, ignoring its offset from the body,
                // while Unity works it out from all the colliders attached to the body.
                Collider2D c = gameObject.GetComponentsInChildren<Collider2D>().FirstOrDefault();
                float perMass = 1f;
                if (c is CircleCollider2D) perMass = 0.5f * ((CircleCollider2D)c).worldRadius * ((CircleCollider2D)c).worldRadius;
                else if (c != null) perMass = (c.bounds.size.x * c.bounds.size.x + c.bounds.size.y * c.bounds.size.y) / 12f;
                return Math.Max(Mass * perMass, 1e-4f);
            }
        }
    }

    /// <summary>The physics step the engine runs after each FixedUpdate, and the contacts it keeps between steps.</summary>
    internal static class Physics2DWorld
    {
        const float Gravity = -9.81f;
        /// <summary>A body moves at most this far between overlap tests, so fast bodies do not pass through thin colliders.</summary>
        const float MaxMove = 0.05f;
        /// <summary>A solid contact pushed apart lasts while the gap stays under this.</summary>
        const float Slop = 0.01f;

        sealed class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
        }

        sealed class Contact
        {
            public Entry a, b;
            public bool trigger;
            public Vector2 point, normal;
        }

        static List<Contact> contacts = new List<Contact>();

        static Physics2DWorld()
        {
            Engine.PhysicsStep += Step;
            Engine.OnReset += () => contacts.Clear();
        }

        internal static void Hook() { }

        static bool Dynamic(Rigidbody2D body) { return !ReferenceEquals(body, null) && !body.destroyed && !body.isKinematic; }

        static bool Live(Collider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static void Step()
        {
            float dt = Engine.FixedStep;
            var entries = new List<Entry>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                bodies.AddRange(go.GetComponents<Rigidbody2D>());
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled) entries.Add(new Entry { collider = c, body = c.attachedRigidbody });
                }
            }
            entries.Sort((x, y) => x.collider.id.CompareTo(y.collider.id));

            var touched = new List<Contact>();
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity = body.velocity + (new Vector2(0f, Gravity * body.gravityScale) + body.pendingForce / body.Mass) * dt;
                    body.velocity = body.velocity * (1f / (1f + dt * body.drag));
                    body.angularVelocity += body.pendingTorque / body.Inertia * dt * Mathf.Rad2Deg;
                }
                body.pendingForce = Vector2.zero;
                body.pendingTorque = 0f;
                var mine = entries.Where(e => ReferenceEquals(e.body, body) && !e.collider.isTrigger).ToList();
                var others = entries.Where(e => !ReferenceEquals(e.body, body) && !e.collider.isTrigger).ToList();
                int steps = Math.Max(1, (int)Math.Ceiling(body.velocity.magnitude * dt / MaxMove));
                for (int i = 0; i < steps; i++)
                {
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * (dt / steps));
                    if (!body.isKinematic) Separate(body, mine, others, touched);
                }
                // Only AddTorque changes the spin here: a contact never makes a body turn, unlike
                // Unity, where friction at a contact can.
                if (body.angularVelocity != 0f)
                {
                    body.transform.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * body.transform.rotation;
                }
            }

            var now = new List<Contact>();
            for (int i = 0; i < entries.Count; i++)
            {
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry a = entries[i], b = entries[j];
                    if (ReferenceEquals(a.body, b.body) || !Dynamic(a.body) && !Dynamic(b.body)) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    Contact was = Find(contacts, a.collider, b.collider);
                    Contact hit = trigger ? null : Find(touched, a.collider, b.collider);
                    Vector2 normal, point;
                    float depth = Overlap(a.collider, b.collider, out normal, out point);
                    if (!trigger && depth > 0f) Respond(a.body, b.body, depth, normal);
                    if (depth <= 0f && hit == null && (trigger || was == null || depth <= -Slop)) continue;
                    now.Add(hit ?? new Contact { a = a, b = b, trigger = trigger, point = point, normal = normal });
                }
            }

            var before = contacts;
            contacts = now;
            foreach (Contact k in before)
            {
                if (Find(now, k.a.collider, k.b.collider) == null) Dispatch(k, "Exit");
            }
            foreach (Contact k in now)
            {
                if (!Live(k.a.collider) || !Live(k.b.collider)) continue;
                Dispatch(k, Find(before, k.a.collider, k.b.collider) == null ? "Enter" : "Stay");
            }
        }

        /// <summary>Pushes a dynamic body's solid colliders out of every solid collider of another body or of none.</summary>
        static void Separate(Rigidbody2D body, List<Entry> mine, List<Entry> others, List<Contact> touched)
        {
            foreach (Entry own in mine)
            {
                foreach (Entry other in others)
                {
                    Vector2 normal, point;
                    float depth = Overlap(own.collider, other.collider, out normal, out point);
                    if (depth <= 0f) continue;
                    Respond(body, other.body, depth, normal);
                    if (Find(touched, own.collider, other.collider) != null) continue;
                    bool ordered = own.collider.id < other.collider.id;
                    touched.Add(new Contact
                    {
                        a = ordered ? own : other,
                        b = ordered ? other : own,
                        point = point,
                        normal = ordered ? normal : -normal
                    });
                }
            }
        }

        /// <summary>Each dynamic side moving into the other has its velocity reflected about the normal (from a to b), and is pushed out.</summary>
        static void Respond(Rigidbody2D a, Rigidbody2D b, float depth, Vector2 normal)
        {
            // Each dynamic side keeps its full speed, reflected, whatever the masses, and two
            // dynamic bodies are pushed apart by half the depth each. Unity's default material
            // does not bounce, and it shares a contact's impulse by mass.
            bool da = Dynamic(a), db = Dynamic(b);
            float share = da && db ? 0.5f : 1f;
            if (da)
            {
                a.velocity = Reflect(a.velocity, normal);
                a.transform.position = a.transform.position - (Vector3)(normal * (depth * share));
            }
            if (db)
            {
                b.velocity = Reflect(b.velocity, -normal);
                b.transform.position = b.transform.position + (Vector3)(normal * (depth * share));
            }
        }

        static Vector2 Reflect(Vector2 v, Vector2 towardsOther)
        {
            float into = Vector2.Dot(v, towardsOther);
            return into > 0f ? v - towardsOther * (2f * into) : v;
        }

        static Contact Find(List<Contact> list, Collider2D a, Collider2D b)
        {
            foreach (Contact k in list)
            {
                if (ReferenceEquals(k.a.collider, a) && ReferenceEquals(k.b.collider, b)) return k;
                if (ReferenceEquals(k.a.collider, b) && ReferenceEquals(k.b.collider, a)) return k;
            }
            return null;
        }

        /// <summary>Sends OnTrigger*2D(other collider) or OnCollision*2D(Collision2D) to both sides.</summary>
        static void Dispatch(Contact k, string phase)
        {
            string name = (k.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Send(k.a, name, k.trigger ? (object)k.b.collider : Hit(k.b.collider, k, -k.normal, phase));
            Send(k.b, name, k.trigger ? (object)k.a.collider : Hit(k.a.collider, k, k.normal, phase));
        }

        static Collision2D Hit(Collider2D other, Contact k, Vector2 normal, string phase)
        {
            var points = phase == "Exit" ? new ContactPoint2D[0] : new[] { new ContactPoint2D { point = k.point, normal = normal } };
            return new Collision2D { collider = other, contacts = points };
        }

        /// <summary>The message goes to the collider's object and, if another, the object of its body; only while active.</summary>
        static void Send(Entry side, string name, object arg)
        {
            GameObject go = side.collider.gameObject;
            if (!Object.IsNull(go) && go.activeInHierarchy) Messages.Send(go, name, arg, false);
            if (ReferenceEquals(side.body, null) || side.body.destroyed) return;
            GameObject bodyGo = side.body.gameObject;
            if (!ReferenceEquals(bodyGo, go) && !Object.IsNull(bodyGo) && bodyGo.activeInHierarchy) Messages.Send(bodyGo, name, arg, false);
        }

        /// <summary>How deep a and b overlap (negative: the gap between them), the normal from a to b and a contact point.</summary>
        static float Overlap(Collider2D a, Collider2D b, out Vector2 normal, out Vector2 point)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                Vector2 pa = ca.bounds.center, pb = cb.bounds.center, d = pb - pa;
                float ra = ca.worldRadius, rb = cb.worldRadius, dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                float depth = ra + rb - dist;
                point = pa + normal * (ra - depth / 2f);
                return depth;
            }
            if (ca != null) return CircleBox(ca.bounds.center, ca.worldRadius, b.bounds, out normal, out point);
            if (cb != null)
            {
                float depth = CircleBox(cb.bounds.center, cb.worldRadius, a.bounds, out normal, out point);
                normal = -normal;
                return depth;
            }
            // Both boxes are tested as unrotated, axis-aligned boxes, so a rotated BoxCollider2D
            // collides as if it had no rotation, unlike Unity, which tests the box as it is
            // turned.
            Bounds ba = a.bounds, bb = b.bounds;
            float dx = bb.center.x - ba.center.x, dy = bb.center.y - ba.center.y;
            float ox = ba.extents.x + bb.extents.x - Math.Abs(dx), oy = ba.extents.y + bb.extents.y - Math.Abs(dy);
            normal = ox < oy ? new Vector2(Mathf.Sign(dx), 0f) : new Vector2(0f, Mathf.Sign(dy));
            point = new Vector2((Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2f, (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2f);
            return Math.Min(ox, oy);
        }

        /// <summary>A circle against a box: the normal points from the circle to the box; the point is on the box's edge.</summary>
        static float CircleBox(Vector2 c, float r, Bounds box, out Vector2 normal, out Vector2 point)
        {
            Vector2 lo = box.min, hi = box.max;
            var q = new Vector2(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y));
            Vector2 d = q - c;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                point = q;
                return r - dist;
            }
            // The centre is inside the box: out through the nearest edge.
            float left = c.x - lo.x, right = hi.x - c.x, down = c.y - lo.y, up = hi.y - c.y;
            float m = Math.Min(Math.Min(left, right), Math.Min(down, up));
            if (m == left) { normal = new Vector2(1f, 0f); point = new Vector2(lo.x, c.y); }
            else if (m == right) { normal = new Vector2(-1f, 0f); point = new Vector2(hi.x, c.y); }
            else if (m == down) { normal = new Vector2(0f, 1f); point = new Vector2(c.x, lo.y); }
            else { normal = new Vector2(0f, -1f); point = new Vector2(c.x, hi.y); }
            return r + m;
        }
    }
}
