/*
 * Base for states run by StateMachine. The machine waits on each hook coroutine, and the defaults
 * finish at once.
 */
using UnityEngine;
using System.Collections;

public class State : MonoBehaviour {

    public virtual IEnumerator OnEnter() { yield break; }

    public virtual IEnumerator OnUpdate() { yield break; }

    public virtual IEnumerator OnExit() { yield break; }
}
