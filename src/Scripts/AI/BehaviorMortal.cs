using UnityEngine;

/// <summary>
/// Generic component that will grant behavior that is death on collision.
/// </summary>
public class BehaviorMortal : MonoBehaviour
{
    //! The type to collide to
    public Movable.Type mCollideFilterMask;

    //! The is the real filter... wow, two filter
    public Movable.Type mAttackFilterMask;

    //! Replaces the original item with a disintegrated self
    public GameObject mDeadPrefab;

    //! testing testing, dont die
    public bool mImmortalMode;

    //! for caching
    protected Movable mMovable;

    protected virtual void Awake()
    {
        mMovable = GetComponent< Movable >();
    }

    /// <summary>
    /// Kills the entity when attacked.
    /// </summary>
    /// <param name="velocity">Velocity of the attack source</param>
    public virtual void handleAttackedByProjectile(Vector2 velocity)
    {
        if (mDeadPrefab != null)
        {
            // spawn pieces
            Transform selfTransform = transform;
            // The dead prefab takes this object's place under the same parent, and all its
            // rigidbodies inherit the attack velocity.
            GameObject objNew = ObjectPool.instance.GetObjectForType(mDeadPrefab, selfTransform.parent, true, false);
            Transform t = objNew.transform;
            t.localPosition = selfTransform.localPosition;
            PrefabHelper.CopyState(t, mDeadPrefab.transform, PrefabState.POSE);

            // push them in the projectile direction
            Rigidbody2D[] rigidbodyList = objNew.GetComponentsInChildren< Rigidbody2D >();
            foreach (Rigidbody2D r in rigidbodyList)
            {
                r.velocity = velocity;
            }
        }

        // Hero death is reported before this object goes back to the pool.
        if (GameManager.instance.mHero == mMovable)
        {
            GameManager.instance.notifyHeroDied();
        }

        ObjectPool.instance.PoolObject(this.gameObject, true);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Movable collidingMovable = collision.gameObject.GetComponent< Movable >();
        // Two bit masks: this one decides whether a collision is considered, mAttackFilterMask
        // whether it kills.
        if (collidingMovable != null && (mCollideFilterMask & collidingMovable.mType) != 0)
        {
            handleAttacked(collidingMovable);
        }
    }

    /// <summary>
    /// Handles other movables attack.
    /// If this assert against the other movable as its attack filter mask, then
    /// kills itself
    /// </summary>
    /// <returns>Returns whether or not the attack was fatal (kills instance)</returns>
    /// <param name="collidingMovable">Colliding movable.</param>
    public virtual bool handleAttacked(Movable collidingMovable)
    {
        // In immortal mode nothing is spawned or pooled and the attack reports as not fatal.
        if (mImmortalMode || (mAttackFilterMask & collidingMovable.mType) == 0)
        {
            return false;
        } 
        
        // The pieces are pushed with the colliding movable's velocity.
        handleAttackedByProjectile(collidingMovable.Velocity);
        return true;
    }
}
