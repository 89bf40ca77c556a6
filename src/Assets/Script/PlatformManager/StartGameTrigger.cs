/*
 * Starts the run when its SymbolSlots report that all symbols are matched. It enables the hero's
 * BehaviorMove and notifies GameManager.
 */
using UnityEngine;

[RequireComponent(typeof(SymbolSlots))]
public class StartGameTrigger : PlatformObject
{
    SymbolSlots mSymbolSlots;

    void Awake()
    {
        mSymbolSlots = GetComponent<SymbolSlots>();

        mSymbolSlots.EvtOnAllSymbolMatched += onAllSymbolMatched;
    }

    void onAllSymbolMatched()
    {
        GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled = true;
        GameManager.instance.notifyGameStart();
    }
}
