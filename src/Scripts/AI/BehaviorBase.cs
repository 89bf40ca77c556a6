using UnityEngine;

/// <summary>
/// This base class is a required component for all AI entities (Legendary units)
/// </summary>
public abstract class BehaviorBase : MonoBehaviour
{
    /// <summary>
    /// Entry point that will get called according to the update rate
    /// </summary>
    /// <param name="target">The entity that this behavior will operate on</param>
    public abstract void updateBehavior(Movable target);
}
