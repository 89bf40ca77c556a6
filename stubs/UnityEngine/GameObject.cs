// Stand-in for Unity's UnityEngine: GameObject (components, activation, tags, SendMessage, Find)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal string mTag = "Untagged";
        internal bool mActiveSelf = true;
        internal bool mActiveInHierarchy;
        internal Transform mTransform;
        internal List<Component> mComponents = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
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
        /// <summary>
        /// Any string is accepted here, unlike Unity, where setting a tag that is not defined in
        /// the Tag Manager throws an exception.
        /// </summary>
        public string tag { get { return mTag; } set { mTag = value; } }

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

        Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!mComponents.Exists(c => rc.m_Type0.IsInstanceOfType(c)))
                    AddComponent(rc.m_Type0);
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

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<Component> all = new List<Component>();
            Collect(this, all);
            List<T> result = new List<T>();
            foreach (Component c in all)
            {
                if (c is T)
                    result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        static void Collect(GameObject go, List<Component> result)
        {
            if (!go.mActiveSelf)
                return;
            result.AddRange(go.mComponents);
            foreach (Transform child in go.mTransform.mChildren)
                Collect(child.mGameObject, result);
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

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public static GameObject Find(string name)
        {
            // Only an exact match on the object's own name counts, unlike Unity, where a name
            // containing '/' is followed as a path through the hierarchy.
            return Engine.sObjects.Find(go => !go.mDestroyed && go.mActiveInHierarchy && go.mName == name);
        }
    }
}
