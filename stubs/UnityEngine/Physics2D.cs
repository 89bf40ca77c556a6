// Stand-in for Unity's UnityEngine: 2D physics as axis-aligned boxes (Physics2D, bodies, colliders, collisions)
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        const float kTouch = 0.01f;
        const float kSlop = 0.02f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static int[] sIgnoreMask = new int[32];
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

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                sIgnoreMask[layer1] |= 1 << layer2;
                sIgnoreMask[layer2] |= 1 << layer1;
            }
            else
            {
                sIgnoreMask[layer1] &= ~(1 << layer2);
                sIgnoreMask[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (sIgnoreMask[layer1] & (1 << layer2)) != 0;
        }

        static Physics2D()
        {
            Engine.Resetting += Reset;
        }

        static void Reset()
        {
            gravity = new Vector2(0f, -9.81f);
            sIgnoreMask = new int[32];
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
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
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
                    if (GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer))
                        continue;

                    float dx = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
                    float dy = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
                    long key = a.collider.Id < b.collider.Id
                        ? ((long)a.collider.Id << 32) | (uint)b.collider.Id
                        : ((long)b.collider.Id << 32) | (uint)a.collider.Id;

                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        if (dx <= 0f || dy <= 0f)
                            continue;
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

                    bool moveA = a.body != null && !a.body.isKinematic;
                    bool moveB = b.body != null && !b.body.isKinematic;
                    float share = (moveA && moveB) ? 0.5f : 1f;
                    if (moveA)
                        Push(entries, a.body, normal, depth * share);
                    if (moveB)
                        Push(entries, b.body, new Vector2(0f - normal.x, 0f - normal.y), depth * share);

                    Vector2 point = new Vector2(
                        (Mathf.Max(a.min.x, b.min.x) + Mathf.Min(a.max.x, b.max.x)) * 0.5f,
                        (Mathf.Max(a.min.y, b.min.y) + Mathf.Min(a.max.y, b.max.y)) * 0.5f);
                    string name = sContacts.Contains(key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    contacts.Add(key);
                    messages.Add(Make(a.collider.gameObject, name, new Collision2D(b.collider, a.collider, normal, point)));
                    messages.Add(Make(b.collider.gameObject, name, new Collision2D(a.collider, b.collider, new Vector2(0f - normal.x, 0f - normal.y), point)));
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
        public float bounciness;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;

        Vector2 mVelocity;
        float mAngularVelocity;
        Vector2 mForce;

        public Vector2 velocity
        {
            get { return mVelocity; }
            set { mVelocity = value; }
        }

        public float angularVelocity
        {
            get { return mAngularVelocity; }
            set { mAngularVelocity = value; }
        }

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
            mVelocity = Vector2.zero;
            mAngularVelocity = 0f;
            mForce = Vector2.zero;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                mForce = Vector2.zero;
            }
            else
            {
                mVelocity += (Physics2D.gravity * gravityScale + mForce / mass) * dt;
                mForce = Vector2.zero;
                mVelocity *= 1f / (1f + dt * drag);
                mAngularVelocity *= 1f / (1f + dt * angularDrag);
            }
            Transform t = transform;
            if (mVelocity != Vector2.zero)
                t.position += (Vector3)(mVelocity * dt);
            if (mAngularVelocity != 0f)
                t.rotation = Quaternion.AngleAxis(mAngularVelocity * dt, Vector3.forward) * t.rotation;
        }
    }

    public class Rigidbody : Component
    {
        Vector3 mVelocity;

        public Vector3 velocity
        {
            get { return mVelocity; }
            set { mVelocity = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        static int sNextId;

        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        int mId;

        internal int Id
        {
            get
            {
                if (mId == 0)
                    mId = ++sNextId;
                return mId;
            }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        Vector2 mSize = Vector2.one;
        [SerializeField]
        Vector2 mOffset;

        public Vector2 size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        public Vector2 offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector2 h = mSize * 0.5f;
                Vector3 p = t.TransformPoint(new Vector3(mOffset.x - h.x, mOffset.y - h.y, 0f));
                Bounds b = new Bounds(p, Vector3.zero);
                b.Encapsulate(t.TransformPoint(new Vector3(mOffset.x + h.x, mOffset.y - h.y, 0f)));
                b.Encapsulate(t.TransformPoint(new Vector3(mOffset.x - h.x, mOffset.y + h.y, 0f)));
                b.Encapsulate(t.TransformPoint(new Vector3(mOffset.x + h.x, mOffset.y + h.y, 0f)));
                return b;
            }
        }
    }

    public struct ContactPoint2D
    {
        Vector2 mPoint;
        Vector2 mNormal;
        Collider2D mCollider;
        Collider2D mOtherCollider;

        internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
        {
            mPoint = point;
            mNormal = normal;
            mCollider = collider;
            mOtherCollider = otherCollider;
        }

        public Vector2 point { get { return mPoint; } }
        public Vector2 normal { get { return mNormal; } }
        public Collider2D collider { get { return mCollider; } }
        public Collider2D otherCollider { get { return mOtherCollider; } }
    }

    public class Collision2D
    {
        Collider2D mCollider;
        ContactPoint2D[] mContacts;

        internal Collision2D(Collider2D other, Collider2D own, Vector2 normal, Vector2 point)
        {
            mCollider = other;
            mContacts = new ContactPoint2D[] { new ContactPoint2D(point, normal, other, own) };
        }

        public Collider2D collider { get { return mCollider; } }
        public Rigidbody2D rigidbody { get { return mCollider.attachedRigidbody; } }
        public GameObject gameObject { get { return mCollider.gameObject; } }
        public Transform transform { get { return mCollider.transform; } }
        public ContactPoint2D[] contacts { get { return mContacts; } }
    }
}
