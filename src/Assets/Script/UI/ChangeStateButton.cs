/*
 * UI button that, when clicked, asks the StateMachine for the state named in mStateName.
 */
using UnityEngine;

public class ChangeStateButton : tk2dUIItem
{
    public string mStateName;

	// Use this for initialization
    void Start()
    {
        OnClick += () =>
        {
            StateMachine.instance.requestState(mStateName);
        };
	}
}
