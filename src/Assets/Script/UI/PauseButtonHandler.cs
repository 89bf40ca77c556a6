/*
 * Before the game starts, this button shows the home icon and requests MainMenu. Once GameManager
 * reports a start, it shows pause and requests Pause until a restart resets it.
 */
using UnityEngine;

public class PauseButtonHandler : tk2dUIItem{

    public tk2dSprite mIcon;

    bool mGameStarted = false;

    void Start()
    {
        OnClick += () =>
        {   
            StateMachine.instance.requestState(mGameStarted ? "Pause" : "MainMenu");
        };

        mIcon.SetSprite("home");

        GameManager.instance.EvtOnGameStart += () =>
        {
            mIcon.SetSprite("pause");
            mGameStarted = true;
        };

        GameManager.instance.EvtOnRestart += () =>
        {
            mIcon.SetSprite("home");
            mGameStarted = false;
        };
    }
}
