/*
 * Spawns pooled copies of mSpawnPrefab at a fixed interval at random spots inside mRect, each with
 * a random rotation, uniform scale, velocity and spin, parented under the root transform. A game
 * restart disables the spawner. Enabling it again restarts the timer, so the first spawn happens
 * on that frame.
 */
using UnityEngine;

public class SpawnBox : MonoBehaviour
{
	public GameObject mSpawnPrefab;
	public float mSpawnInterval = 1f;
	public Rect mRect;
	public Vector2 mMinVelocity;
	public Vector2 mMaxVelocity;
	public float mMinAngleVelocity;
	public float mMaxAngleVelocity;
	public float mMinScale = 1f;
	public float mMaxScale = 1f;

	float mNextSpawnTime;

	Transform mPlatformManagerTransform;
	Transform mTransform;

	public static SpawnBox instance { get; private set; }

	void Awake()
	{
		instance = this;
		mTransform = transform;
		mPlatformManagerTransform = mTransform.root;

		GameManager.instance.EvtOnRestart += onRestart;
	}

	void onRestart()
	{
		enabled = false;
	}

	void OnEnable()
	{
		mNextSpawnTime = Time.time;
	}

	void Update()
	{
		// Catches up after slow frames by spawning once per elapsed interval; mSpawnInterval must
		// be positive or this loop never ends.
		while (mNextSpawnTime <= Time.time)
		{
			mNextSpawnTime += mSpawnInterval;

			GameObject obj = ObjectPool.instance.GetObjectForType(mSpawnPrefab, mPlatformManagerTransform, false, false);
			Transform objTransform = obj.transform;
			// mRect.position is treated as the centre of the spawn area, which matches the gizmo
			// drawn below.
			Vector3 spawnPos = mTransform.position + (Vector3) mRect.position;
			spawnPos.x += Random.Range(-0.5f, 0.5f) * mRect.width;
			spawnPos.y += Random.Range(-0.5f, 0.5f) * mRect.height;
			objTransform.position = spawnPos;
			objTransform.rotation = Quaternion.AngleAxis(Random.Range(-180f, 180f), Vector3.forward);
			objTransform.localScale = Vector3.one * Random.Range(mMinScale, mMaxScale);

			obj.SetActive(true);

			Rigidbody2D rigidBody = obj.rigidbody2D;
			// Both axes share one random factor, so the velocity always lies on the straight
			// segment between the two vectors.
			rigidBody.velocity = Vector2.Lerp(mMinVelocity, mMaxVelocity, Random.value);
			rigidBody.angularVelocity = Random.Range(mMinAngleVelocity, mMaxAngleVelocity);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(transform.position + (Vector3) mRect.position, mRect.size);
	}
}
