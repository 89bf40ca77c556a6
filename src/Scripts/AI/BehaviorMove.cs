using UnityEngine;

/// <summary>
/// Atomic enemy behavior that makes it move horizontally along the ground.
/// </summary>
public class BehaviorMove : BehaviorBase
{
    //! max speed horizontal
    public float mMaxSpeed = 3.0f;

    //! Co-efficient to high it takes to reach max
    public float mAcceleration = 10.0f;

    //! Amount to shake the acceleration for more natural movement
    public float mJerk = 1.0f;

    //! Whether or not the sprite initially faces the left
    public bool mSpriteFacesLeft;

    //! Testing Variable!
    [SerializeField]
    private bool mMoveRight = true;
    public bool MoveRight
    {
        get
        {
            return mMoveRight;
        }
        set
        {
            // Flips when facing and movement disagree, e.g. a left-facing sprite moving right.
            // Needs Awake to have run first.
            mSprite.FlipX = value == mSpriteFacesLeft;
            mMoveRight = value;
        }
    }

    private float mActiveAcceleration;
    private tk2dSprite mSprite;

    void Awake()
    {
        mSprite = GetComponentInChildren< tk2dSprite>();
    }

    /// <summary>
    /// Actives the acceleration in case there is a need to reset it at the 
    /// cost of more floating point calculation
    /// </summary>
    void OnDisable()
    {
        // Acceleration ramps from zero again each time the behavior is re-enabled.
        mActiveAcceleration = 0;
    }

    /// <summary>
    /// Updates the behavior. Look under base class for more remarks
    /// </summary>
    /// <param name="target">Target on which we want to apply the behavior</param>
    public override void updateBehavior(Movable target)
    {
        // mActiveAcceleration may be a random value that changes the acceleration to simulate use of brakes.
        mActiveAcceleration += mJerk * Time.deltaTime;

        // faster than light don't exist
        if (mActiveAcceleration > mAcceleration)
        {
            mActiveAcceleration = mAcceleration;
        }
        
        // Apply acceleration. But, if we are climbing, the acceleration is in the direction of the tangent of the
        // slope. Since this objective behavior can only affect x-axis, the direction points directly sideways.
        Vector2 accelerationDir = target.IsGrounded ? (Vector2)Vector3.Cross(target.FloorNormal, Vector3.forward) : Vector2.right;
        
        // Comparing incident angle. Since we are only interested in the x-axis,
        // we only test against the x-axis
        // Essentially this fixes the entity to lies flat against the x-axis
        // Otherwise, the entity will accelerate against the wall resulting in an
        // unrealistic pose
        if ( target.IsWalled && ( Vector2.Dot(target.WallNormal, accelerationDir) * (mMoveRight ? 1f : -1f) < 0.7f ) )
        {
            return;
        }
        
        // Apply max horizontal speed so it wont go sky high
        float vx = Vector2.Dot(target.Velocity, accelerationDir);

        // update only if we are below the limit.
        // otherwise do nothing i.e. maintain top speed
        if (mMoveRight)
        {
            if (vx < mMaxSpeed)
            {
                // Force accumulates into mForce and is scaled by floor friction.
                target.mForce += accelerationDir * mActiveAcceleration * target.FloorFrictionMag;
            }
        }
        else if (vx > -mMaxSpeed)
        {
            target.mForce -= accelerationDir * mActiveAcceleration * target.FloorFrictionMag;
        }
    }
}
