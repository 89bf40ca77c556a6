using UnityEngine;

/// <summary>
/// Component that in charge of aligning the sprite with the terrain normal
/// </summary>
public class BehaviorRotate : MonoBehaviour
{
    //! The sprite angle when no terrain has been found. default is zero, with the sprite facing along the unity x-axis
    public float mAirAngle = 30;
    
    private Transform mSpriteTransform;
    private Quaternion mTargetRotation;
    private Movable mMovable;

    void Awake()
    {
        tk2dSprite sprite = GetComponentInChildren< tk2dSprite >();
        mSpriteTransform = sprite.transform;
        mMovable = GetComponent< Movable >();
    }
	
    /// <summary>
    /// Resets the rotation of the sprite once the entity has been deactivated.
    /// </summary>
    void OnDisable()
    {
        // Cleared on disable so a pooled object starts upright when reused.
        mTargetRotation = Quaternion.identity;
        mSpriteTransform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Updates the target rotation according to the floor normal that has been found by the Movable
    /// </summary>
    void FixedUpdate()
    {
        // The angle is going to be between -90 to 90. We don't want to flip the sprite on sharp changes
        float angle = mMovable.IsRoughlyGrounded ? Mathf.Atan2(mMovable.FloorNormal.x, mMovable.FloorNormal.y) * Mathf.Rad2Deg : mAirAngle;
        mTargetRotation = Quaternion.AngleAxis(angle, Vector3.back);
    }

    /// <summary>
    /// Lerp towards target rotation
    /// </summary>
    void Update()
    {
        // Covers about a sixth of the remaining turn per frame at 60 fps; the blend depends on
        // frame rate.
        mSpriteTransform.localRotation = Quaternion.Lerp(mSpriteTransform.localRotation, mTargetRotation, 10f * Time.deltaTime);
    }
}
