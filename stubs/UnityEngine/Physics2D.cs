// Stand-in for Unity's UnityEngine: 2D physics as axis-aligned boxes (Physics2D, bodies, colliders, collisions)
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        const float kTouch = 0.01f;
        const float kSlop = 0.02f;

        /// <summary>
        /// A fixed read-only value here, while Unity's Physics2D.gravity can be set at run time.
        /// </summary>
        public static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        static HashSet<long> sContacts = new HashSet<long>();
        static HashSet<long> sTriggers = new HashSet<long>();

        class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 min;
            public Vector2 max;
        }

        struct Message
        {
            public GameObject receiver;
            public string name;
            public object arg;
        }

        static Physics2D()
        {
            Engine.Resetting += Reset;
        }

        static void Reset()
        {
            sContacts.Clear();
            sTriggers.Clear();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Integrate(dt);
            }

            List<Entry> entries = new List<Entry>();
            // Only box colliders take part, each as its axis-aligned bounds, so rotation does not
            // tilt the box as it does in Unity.
            foreach (BoxCollider2D collider in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!collider.enabled)
                    continue;
                Entry e = new Entry();
                e.collider = collider;
                e.body = collider.attachedRigidbody;
                Bounds b = collider.bounds;
                e.min = b.min;
                e.max = b.max;
                entries.Add(e);
            }

            HashSet<long> contacts = new HashSet<long>();
            HashSet<long> triggers = new HashSet<long>();
            List<Message> messages = new List<Message>();

            for (int i = 0; i < entries.Count; ++i)
            {
                for (int j = i + 1; j < entries.Count; ++j)
                {
                    Entry a = entries[i];
                    Entry b = entries[j];
                    if (a.body == null && b.body == null || a.body == b.body)
                        continue;

                    float dx = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
                    float dy = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
                    int idA = a.collider.mInstanceId;
                    int idB = b.collider.mInstanceId;
                    long key = idA < idB ? ((long)idA << 32) | (uint)idB : ((long)idB << 32) | (uint)idA;

                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        if (dx <= 0f || dy <= 0f)
                            continue;
                        // Triggers send only OnTriggerEnter2D; OnTriggerStay2D and
                        // OnTriggerExit2D, which Unity sends, never fire here.
                        triggers.Add(key);
                        if (!sTriggers.Contains(key))
                        {
                            messages.Add(Make(a.collider.gameObject, "OnTriggerEnter2D", b.collider));
                            messages.Add(Make(b.collider.gameObject, "OnTriggerEnter2D", a.collider));
                        }
                        continue;
                    }

                    if (dx <= -kTouch || dy <= -kTouch || (dx <= 0f && dy <= 0f))
                        continue;

                    Vector2 normal;
                    float depth;
                    if (dy <= dx || dy <= kSlop)
                    {
                        normal = new Vector2(0f, (a.min.y + a.max.y >= b.min.y + b.max.y) ? 1f : -1f);
                        depth = Mathf.Max(dy, 0f);
                    }
                    else
                    {
                        normal = new Vector2((a.min.x + a.max.x >= b.min.x + b.max.x) ? 1f : -1f, 0f);
                        depth = Mathf.Max(dx, 0f);
                    }

                    Vector2 back = new Vector2(0f - normal.x, 0f - normal.y);
                    float share = (a.body != null && b.body != null) ? 0.5f : 1f;
                    if (a.body != null)
                        Push(entries, a.body, normal, depth * share);
                    if (b.body != null)
                        Push(entries, b.body, back, depth * share);

                    // Collisions send only enter and stay; OnCollisionExit2D, which Unity sends
                    // when contact ends, never fires here.
                    string name = sContacts.Contains(key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    contacts.Add(key);
                    messages.Add(Make(a.collider.gameObject, name, new Collision2D(b.collider, a.collider, normal)));
                    messages.Add(Make(b.collider.gameObject, name, new Collision2D(a.collider, b.collider, back)));
                }
            }

            sContacts = contacts;
            sTriggers = triggers;

            foreach (Message m in messages)
            {
                if (m.receiver != null && m.receiver.activeInHierarchy)
                    m.receiver.SendMessage(m.name, m.arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        static Message Make(GameObject receiver, string name, object arg)
        {
            Message m = new Message();
            m.receiver = receiver;
            m.name = name;
            m.arg = arg;
            return m;
        }

        static void Push(List<Entry> entries, Rigidbody2D body, Vector2 normal, float depth)
        {
            Vector2 delta = normal * depth;
            if (depth > 0f)
            {
                body.transform.position += (Vector3)delta;
                foreach (Entry e in entries)
                {
                    if (e.body == body)
                    {
                        e.min += delta;
                        e.max += delta;
                    }
                }
            }
            // Overlap is removed by moving the body and zeroing its velocity along the normal,
            // with no bounce or friction, so sharedMaterial has no effect here, unlike Unity's
            // solver.
            Vector2 v = body.velocity;
            if (Vector2.Dot(v, normal) < 0f)
            {
                if (normal.x != 0f)
                    v.x = 0f;
                else
                    v.y = 0f;
                body.velocity = v;
            }
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;

        Vector2 mForce;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force)
        {
            mForce += force;
        }

        void OnDisable()
        {
            velocity = Vector2.zero;
            angularVelocity = 0f;
            mForce = Vector2.zero;
        }

        internal void Integrate(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + mForce) * dt;
            mForce = Vector2.zero;
            angularVelocity *= 1f / (1f + dt * 0.05f);
            Transform t = transform;
            if (velocity != Vector2.zero)
                t.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0f)
                t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        internal Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        Vector2 mSize = Vector2.one;

        public Vector2 size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        internal Bounds bounds
        {
            get { return Renderer.WorldBox(transform, Vector3.zero, mSize * 0.5f); }
        }
    }

    public struct ContactPoint2D
    {
        internal Vector2 mNormal;
        internal Collider2D mOtherCollider;

        public Vector2 normal { get { return mNormal; } }
        public Collider2D otherCollider { get { return mOtherCollider; } }
    }

    public class Collision2D
    {
        Collider2D mCollider;
        ContactPoint2D[] mContacts;

        internal Collision2D(Collider2D other, Collider2D own, Vector2 normal)
        {
            mCollider = other;
            ContactPoint2D c = new ContactPoint2D();
            c.mNormal = normal;
            c.mOtherCollider = own;
            mContacts = new ContactPoint2D[] { c };
        }

        public Collider2D collider { get { return mCollider; } }
        public GameObject gameObject { get { return mCollider.gameObject; } }
        public Transform transform { get { return mCollider.transform; } }
        public ContactPoint2D[] contacts { get { return mContacts; } }
    }
}
