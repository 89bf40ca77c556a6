/*
 * On click, requests the Game state and restarts through GameManager.
 */
using UnityEngine;

public class RestartButton : tk2dUIItem
{
    void Start()
    {
        OnClick += () =>
        {
            StateMachine.instance.requestState("Game");
            GameManager.instance.restart();
        };
    }
}
