// Stand-in for Unity's UnityEngine: GameObject (components, activation, tags, SendMessage, Find)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal string mTag = "Untagged";
        internal int mLayer;
        internal bool mActiveSelf = true;
        internal bool mActiveInHierarchy;
        internal Transform mTransform;
        internal List<Component> mComponents = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool active)
        {
            mName = name;
            Engine.Register(this);
            mTransform = new Transform();
            Attach(mTransform);
            mActiveInHierarchy = active;
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            Engine.Register(c);
        }

        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mActiveInHierarchy; } }
        public string tag { get { return mTag; } set { mTag = value; } }
        public int layer { get { return mLayer; } set { mLayer = value; } }

        public bool CompareTag(string tag)
        {
            return mTag == tag;
        }

        public void SetActive(bool value)
        {
            if (mDestroyed || mActiveSelf == value)
                return;
            mActiveSelf = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return mTransform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && GetComponent(required) == null)
                        AddComponent(required);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (mActiveInHierarchy)
                Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T)
                    result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return mComponents.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> result = new List<Component>();
            Collect(this, false, result);
            return result.Find(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> all = new List<Component>();
            Collect(this, includeInactive, all);
            List<T> result = new List<T>();
            foreach (Component c in all)
            {
                if (c is T)
                    result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        static void Collect(GameObject go, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !go.mActiveSelf)
                return;
            result.AddRange(go.mComponents);
            foreach (Transform child in go.mTransform.mChildren)
                Collect(child.mGameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                T c = t.mGameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
            {
                if (c.mLive && Engine.Send(c, methodName, value))
                    received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            List<Component> all = new List<Component>();
            Collect(this, false, all);
            bool received = false;
            foreach (Component c in all)
            {
                if (c.mLive && Engine.Send(c, methodName, parameter))
                    received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            string first = rooted ? parts[1] : parts[0];
            string rest = string.Join("/", parts, rooted ? 2 : 1, parts.Length - (rooted ? 2 : 1));
            foreach (GameObject go in Engine.sObjects)
            {
                if (go.mDestroyed || !go.mActiveInHierarchy || go.mName != first || (rooted && go.mTransform.mParent != null))
                    continue;
                if (rest.Length == 0)
                    return go;
                Transform t = go.mTransform.Find(rest);
                if (t != null && t.mGameObject.mActiveInHierarchy)
                    return t.mGameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.sObjects.FindAll(go => !go.mDestroyed && go.mActiveInHierarchy && go.mTag == tag).ToArray();
        }
    }
}
