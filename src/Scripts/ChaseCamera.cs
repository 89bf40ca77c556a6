/*
 * Steers the camera's Rigidbody2D toward a target transform plus an offset with a spring-damper
 * force on every physics step, caps its speed and adds random jolts while a shake lasts. Awake
 * works out the offsets from viewport points and subscribes to game events that reset the camera,
 * centre the target when the hero dies, and pin or shift a placeholder target.
 */
using UnityEngine;

public class ChaseCamera : MonoBehaviour
{
	public static ChaseCamera instance { get; private set;}
	public Transform mTarget;
	public float mSpring = 20;
	public float mDamper = 18;
	public Vector2 mTargetOffset = new Vector2(0.25f, 0.5f); 
	public float mMaxSpeed = 10;
	Vector3 mStartPosition;
	Vector3 mOriginalOffset;
	/// <summary>
	/// mOriginalOffset keeps the target at viewport point mTargetOffset, mCenterOffset keeps it at
	/// the viewport centre, and mOffset holds whichever is in use.
	/// </summary>
	Vector3 mCenterOffset;
	Vector3 mOffset;
	Rigidbody2D mRigidBody;
	Transform mTransform;
	float mShakeForce;
	float mShakeEndTime;
	Transform mNoTarget;
	bool mFirstTime = true;

	void onRestart()
	{
		mTransform.position = mStartPosition;
		mRigidBody.velocity = Vector2.zero;
		mOffset = mOriginalOffset;
	}

	void onHeroDied()
	{
		mOffset = mCenterOffset;
	}

	void onHeroChanged(Movable hero)
	{
		if (mTarget == null) {
			// The placeholder is put where placeholder plus offset equals the camera's current
			// position, so the spring holds the camera still.
			mNoTarget.position = mTransform.position - mOffset;
			mTarget = mNoTarget;
		} else {
			if(mFirstTime)
			{
				// Snaps onto the target only on the first change, so the camera does not spring
				// across the scene.
				Vector2 target_pos = mTarget.localPosition + mOffset;
				mTransform.localPosition = new Vector3(target_pos.x, target_pos.y, -10f);
				mFirstTime = false;
			}
		}
	}

	void onResetPosition(float offset)
	{
		Vector3 pos = mNoTarget.localPosition;
		// Only the placeholder shifts; a real target is left alone.
		pos.x -= offset;
		mNoTarget.localPosition = pos;
	}

	void Awake()
	{
		instance = this;
		mRigidBody = rigidbody2D;
		mTransform = transform;
		Vector3 offset = camera.ViewportToWorldPoint(mTargetOffset);
		mStartPosition = mTransform.position;
		mOffset = mOriginalOffset = mStartPosition - offset;
		offset = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		mCenterOffset = mStartPosition - offset;
		GameObject no_target = new GameObject("CamNoTarget");
		mNoTarget = no_target.transform;
		onRestart ();
		GameManager.instance.EvtOnRestart += onRestart;
		GameManager.instance.EvtOnHeroDied += onHeroDied;
		GameManager.instance.EvtOnHeroChanged += onHeroChanged;
		PlatformManager.instance.EvtOnResetPosition += onResetPosition;
	}

	public void shake(float force = 200, float duration = 0.25f)
	{
		mShakeForce = force;
		mShakeEndTime = Time.time + duration;
	}

	void FixedUpdate()
	{
		if (mTarget == null) {
			return;
		}
		
		Vector2 velocity = mRigidBody.velocity;
		
		Vector2 target_pos = mTarget.localPosition + mOffset;
		Vector2 dis = target_pos - (Vector2)mTransform.localPosition;
		
		// Example: dis (2,0), spring 20, damper 18, velocity (1,0) gives force 22; at deltaTime
		// 0.02 velocity becomes 1.44, within mMaxSpeed 10.
		Vector2 force = dis * mSpring;
		force -= velocity * mDamper;
		
		if (mShakeEndTime > Time.time) {
			float angle = Random.Range (-Mathf.PI, Mathf.PI);
			Vector2 dir = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle));
			force += dir * mShakeForce;
		}
		
		velocity += force * Time.deltaTime;
		velocity = Vector2.ClampMagnitude (velocity, mMaxSpeed);
		mRigidBody.velocity = velocity;
	}
}
