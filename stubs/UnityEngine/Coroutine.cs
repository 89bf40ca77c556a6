// Stand-in for Unity's UnityEngine: yield instructions (YieldInstruction, Coroutine, WaitForSeconds, CustomYieldInstruction)
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mMethodName;
        internal bool mDone;
        internal int mYieldFrame;
        internal double mResumeTime;
        internal Coroutine mWaitCoroutine;
        internal CustomYieldInstruction mWaitCustom;
        internal bool mWaitSeconds;
        internal Coroutine mWaiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            mOwner = owner;
            mRoutine = routine;
            mMethodName = methodName;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// <summary>
    /// Unlike Unity's, this class does not implement IEnumerator, so it cannot be iterated or
    /// yielded as a nested enumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
