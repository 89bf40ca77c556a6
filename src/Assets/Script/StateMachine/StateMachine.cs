/*
 * Runs one State at a time, chosen from the State components under this object, and switches only
 * between updates. Start enters the active state assigned in the inspector, then repeatedly waits
 * for its OnUpdate coroutine. A request made through requestState is applied after that update
 * ends, by awaiting the old state's OnExit and then the new state's OnEnter.
 */
using UnityEngine;
using System.Collections;

public class StateMachine : MonoBehaviour
{
    State[] mStates;

    public State mActiveState;
    State mRequestedState;

    /// <summary>
    /// Set in Awake, so callers reach the most recently awakened machine.
    /// </summary>
    public static StateMachine instance { get; private set; }

    public string getRequestedState()
    {
        if (mRequestedState == null)
        {
            return string.Empty;
        }

        return mRequestedState.name;
    }

    public void requestState(string name)
    {
        // Only the first request before the next transition takes effect. Later requests are
        // dropped, and a name matching no child state is ignored.
        if (mRequestedState != null)
        {
            return;
        }

        foreach (State state in mStates)
        {
            if (state.name == name)
            {
                mRequestedState = state;
                return;
            }
        }

        return;
    }

    void Awake()
    {
        instance = this;

        // Get all states
        mStates = GetComponentsInChildren<State>();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return StartCoroutine(mActiveState.OnEnter());

        while (true)
        {
            yield return StartCoroutine(mActiveState.OnUpdate());

            if (mRequestedState != null)
            {
                State exitingState = mActiveState;
                // While exit and enter run, mActiveState is null, so it reads as neither state.
                mActiveState = null;

                yield return StartCoroutine(exitingState.OnExit());
                yield return StartCoroutine(mRequestedState.OnEnter());

                mActiveState = mRequestedState;
                // Cleared only after the new state is active, so requests made during exit or
                // enter are refused.
                mRequestedState = null;
            }
        }
    }
}
