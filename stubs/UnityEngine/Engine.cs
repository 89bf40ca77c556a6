// Stand-in for Unity's UnityEngine: the player loop (frames, activation, message delivery, coroutines, destroys); Engine itself is stand-in only
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by exactly this amount, whatever the wall clock does, whereas
        /// Unity measures each frame's real duration.
        /// </summary>
        const float FrameTime = 1f / 60f;

        internal static event Action Resetting;

        internal static List<GameObject> sObjects = new List<GameObject>();
        static List<Component> sComponents = new List<Component>();
        static List<Component> sPendingStart = new List<Component>();
        static List<Coroutine> sCoroutines = new List<Coroutine>();
        static List<Object> sPendingDestroy = new List<Object>();
        static Dictionary<Type, Messages> sMessages = new Dictionary<Type, Messages>();
        static bool sInCoroutinePass;

        internal sealed class Messages
        {
            internal sealed class Message
            {
                public MethodInfo method;
                public int parameterCount;
                public Type parameterType;
            }

            Type mType;
            Dictionary<string, Message> mByName = new Dictionary<string, Message>();
            public Message Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnApplicationPause;

            public Messages(Type type)
            {
                mType = type;
                Awake = Get("Awake");
                OnEnable = Get("OnEnable");
                OnDisable = Get("OnDisable");
                Start = Get("Start");
                FixedUpdate = Get("FixedUpdate");
                Update = Get("Update");
                LateUpdate = Get("LateUpdate");
                OnApplicationPause = Get("OnApplicationPause");
            }

            public Message Get(string name)
            {
                Message m;
                if (mByName.TryGetValue(name, out m))
                    return m;
                for (Type t = mType; m == null && t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition)
                            continue;
                        ParameterInfo[] ps = mi.GetParameters();
                        if (ps.Length > 1 || (m != null && m.parameterCount <= ps.Length))
                            continue;
                        m = new Message();
                        m.method = mi;
                        m.parameterCount = ps.Length;
                        m.parameterType = ps.Length == 1 ? ps[0].ParameterType : null;
                    }
                }
                mByName[name] = m;
                return m;
            }
        }

        internal static Messages MessagesOf(Type type)
        {
            Messages m;
            if (!sMessages.TryGetValue(type, out m))
            {
                m = new Messages(type);
                sMessages[type] = m;
            }
            return m;
        }

        public static void Step()
        {
            Time.sFrameCount++;
            Time.sUnscaledDeltaTime = FrameTime;
            Time.sUnscaledTime += FrameTime;
            Time.sDeltaTime = FrameTime * Time.timeScale;
            Time.sTime += Time.sDeltaTime;

            RunStarts();
            while (Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + 1e-7)
            {
                Time.sFixedTime += Time.fixedDeltaTime;
                Time.sInFixedStep = true;
                try
                {
                    Broadcast(1);
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Time.sInFixedStep = false;
                }
            }
            RunStarts();
            Broadcast(2);
            RunCoroutines();
            Broadcast(3);
            RunDestroys();
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (Component c in sComponents.ToArray())
            {
                if (c.mLive && c.messages.OnApplicationPause != null)
                    Call(c, c.messages.OnApplicationPause, paused);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in sObjects)
            {
                go.mDestroyed = true;
                go.mActiveInHierarchy = false;
            }
            foreach (Component c in sComponents)
            {
                c.mDestroyed = true;
                c.mLive = false;
            }
            foreach (Coroutine co in sCoroutines)
                co.mDone = true;
            sObjects.Clear();
            sComponents.Clear();
            sPendingStart.Clear();
            sCoroutines.Clear();
            sPendingDestroy.Clear();
            Time.Reset();
            if (Resetting != null)
                Resetting();
        }

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static void Register(Component c)
        {
            sComponents.Add(c);
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (Component c in sComponents)
            {
                if (!c.mDestroyed && c.mGameObject.mActiveInHierarchy && type.IsInstanceOfType(c))
                    result.Add(c);
            }
            return result;
        }

        static void Broadcast(int pass)
        {
            // Components get FixedUpdate, Update and LateUpdate in the order they were registered;
            // Unity orders scripts by its execution-order settings instead.
            foreach (Component c in sComponents.ToArray())
            {
                if (!c.mLive || !c.mStarted)
                    continue;
                Messages m = c.messages;
                Messages.Message msg = pass == 1 ? m.FixedUpdate : (pass == 2 ? m.Update : m.LateUpdate);
                if (msg != null)
                    Call(c, msg, null);
            }
        }

        static void RunStarts()
        {
            if (sPendingStart.Count == 0)
                return;
            Component[] pending = sPendingStart.ToArray();
            sPendingStart.Clear();
            foreach (Component c in pending)
            {
                c.mPendingStart = false;
                if (c.mStarted || !c.mLive)
                    continue;
                c.mStarted = true;
                if (c.messages.Start != null)
                    Call(c, c.messages.Start, null);
            }
        }

        internal static bool Send(Component c, string name, object arg)
        {
            Messages.Message msg = c.messages.Get(name);
            if (msg == null)
                return false;
            Call(c, msg, arg);
            return true;
        }

        static void Call(Component c, Messages.Message msg, object arg)
        {
            try
            {
                object[] args = null;
                if (msg.parameterCount == 1)
                    args = new object[] { arg == null && msg.parameterType.IsValueType ? Activator.CreateInstance(msg.parameterType) : arg };
                IEnumerator routine = msg.method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
                MonoBehaviour mb = c as MonoBehaviour;
                if (routine != null && mb != null)
                    StartCoroutine(mb, routine, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Refresh(Component c)
        {
            GameObject go = c.mGameObject;
            if (c.mDestroyed || go == null)
                return;
            if (!c.mAwoken && !c.mDestroying && go.mActiveInHierarchy)
            {
                c.mAwoken = true;
                if (c.messages.Awake != null)
                    Call(c, c.messages.Awake, null);
            }
            Behaviour b = c as Behaviour;
            bool live = c.mAwoken && !c.mDestroyed && !c.mDestroying && go.mActiveInHierarchy && (b == null || b.mEnabled);
            if (live && !c.mLive)
            {
                c.mLive = true;
                if (!c.mStarted && !c.mPendingStart)
                {
                    c.mPendingStart = true;
                    sPendingStart.Add(c);
                }
                if (c.messages.OnEnable != null)
                    Call(c, c.messages.OnEnable, null);
            }
            else if (!live && c.mLive)
            {
                c.mLive = false;
                if (c.messages.OnDisable != null)
                    Call(c, c.messages.OnDisable, null);
            }
        }

        internal static void RefreshActive(GameObject go)
        {
            List<GameObject> changed = new List<GameObject>();
            CollectActiveChanges(go, changed);
            foreach (GameObject g in changed)
            {
                if (g.mDestroyed)
                    continue;
                if (!g.mActiveInHierarchy)
                    StopCoroutines(g);
                foreach (Component c in g.mComponents.ToArray())
                    Refresh(c);
            }
        }

        static void CollectActiveChanges(GameObject go, List<GameObject> changed)
        {
            Transform parent = go.mTransform.mParent;
            bool active = go.mActiveSelf && !go.mDestroying && !go.mDestroyed && (parent == null || parent.mGameObject.mActiveInHierarchy);
            if (active == go.mActiveInHierarchy)
                return;
            go.mActiveInHierarchy = active;
            changed.Add(go);
            foreach (Transform child in go.mTransform.mChildren)
                CollectActiveChanges(child.mGameObject, changed);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            sPendingDestroy.Add(obj);
        }

        static void RunDestroys()
        {
            Object[] due = sPendingDestroy.ToArray();
            sPendingDestroy.Clear();
            foreach (Object obj in due)
                DestroyNow(obj);
            sComponents.RemoveAll(c => c.mDestroyed);
            sObjects.RemoveAll(go => go.mDestroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj || obj.mDestroying)
                return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            // Neither branch sends OnDestroy, which Unity calls on each destroyed component;
            // scripts here see only OnDisable through the activity refresh.
            if (go != null)
            {
                MarkDestroying(go);
                RefreshActive(go);
                Transform t = go.mTransform;
                if (t.mParent != null)
                {
                    t.mParent.mChildren.Remove(t);
                    t.mParent = null;
                }
                MarkDestroyed(go);
            }
            else if (c != null)
            {
                c.mDestroying = true;
                Refresh(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    StopCoroutines(mb, null);
                c.mDestroyed = true;
                c.mLive = false;
                if (c.mGameObject != null)
                    c.mGameObject.mComponents.Remove(c);
            }
        }

        static void MarkDestroying(GameObject go)
        {
            go.mDestroying = true;
            foreach (Transform child in go.mTransform.mChildren)
                MarkDestroying(child.mGameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.mDestroyed = true;
            go.mActiveInHierarchy = false;
            foreach (Component c in go.mComponents)
            {
                c.mDestroyed = true;
                c.mLive = false;
            }
            foreach (Transform child in go.mTransform.mChildren)
                MarkDestroyed(child.mGameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (owner.mGameObject == null || !owner.mGameObject.mActiveInHierarchy || owner.mDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            sCoroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.mWaitCoroutine = null;
            co.mWaitCustom = null;
            co.mWaitSeconds = false;
            bool more;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.mDone)
                return;
            if (!more)
            {
                Finish(co);
                return;
            }

            co.mYieldFrame = Time.frameCount;
            object current = co.mRoutine.Current;
            WaitForSeconds seconds = current as WaitForSeconds;
            Coroutine child = current as Coroutine;
            CustomYieldInstruction custom = current as CustomYieldInstruction;
            IEnumerator nested = current as IEnumerator;
            // Yield values of any type not matched below, including null, resume in the next
            // Step's coroutine pass after Update, whereas Unity resumes WaitForFixedUpdate after
            // FixedUpdate and WaitForEndOfFrame at frame end.
            if (seconds != null)
            {
                co.mWaitSeconds = true;
                co.mResumeTime = Time.sTime + seconds.mSeconds;
            }
            else if (child != null)
            {
                co.mWaitCoroutine = child;
                child.mWaiter = co;
            }
            else if (custom != null)
            {
                co.mWaitCustom = custom;
            }
            else if (nested != null)
            {
                child = StartCoroutine(co.mOwner, nested, null);
                if (child != null)
                {
                    co.mWaitCoroutine = child;
                    child.mWaiter = co;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.mDone = true;
            Coroutine waiter = co.mWaiter;
            co.mWaiter = null;
            if (sInCoroutinePass && waiter != null && waiter.mWaitCoroutine == co && CanResume(waiter))
                Advance(waiter);
        }

        static bool CanResume(Coroutine co)
        {
            if (co.mDone)
                return false;
            if (co.mOwner.mDestroyed)
            {
                co.mDone = true;
                return false;
            }
            if (co.mYieldFrame >= Time.frameCount)
                return false;
            if (co.mWaitCoroutine != null)
                return co.mWaitCoroutine.mDone;
            if (co.mWaitSeconds)
                return Time.sTime + 1e-7 >= co.mResumeTime;
            if (co.mWaitCustom != null)
            {
                try
                {
                    return !co.mWaitCustom.keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return true;
                }
            }
            return true;
        }

        static void RunCoroutines()
        {
            if (sCoroutines.Count == 0)
                return;
            sInCoroutinePass = true;
            try
            {
                foreach (Coroutine co in sCoroutines.ToArray())
                {
                    if (CanResume(co))
                        Advance(co);
                }
            }
            finally
            {
                sInCoroutinePass = false;
            }
            sCoroutines.RemoveAll(co => co.mDone);
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (co.mOwner.mGameObject == go)
                    co.mDone = true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (ReferenceEquals(co.mOwner, owner) && (methodName == null || co.mMethodName == methodName))
                    co.mDone = true;
            }
        }
    }
}
