// Stand-in for Unity's UnityEngine: Component, Behaviour and MonoBehaviour (coroutines)
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;
        internal bool mLive;
        internal bool mStarted;
        internal bool mPendingStart;
        Engine.Messages mMessages;

        internal Engine.Messages messages
        {
            get { return mMessages ?? (mMessages = Engine.MessagesOf(GetType())); }
        }

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        public bool CompareTag(string tag) { return mGameObject.CompareTag(tag); }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public Component[] GetComponents(System.Type type) { return mGameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(System.Type type) { return mGameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { mGameObject.BroadcastMessage(methodName, parameter, options); }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.mActiveInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            Engine.Messages.Message m = messages.Get(methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.parameterCount == 1 ? new object[] { value } : null;
            IEnumerator routine = m.method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName, null, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, null, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, null, null, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null, null, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
