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

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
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
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Engine.Messages.Message m = messages.Get(methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = m.method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }
    }
}
