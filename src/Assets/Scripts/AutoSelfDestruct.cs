/*
 * Pools this object once a destroy report finds both hidden and destroyed child counts at or above
 * the count registered since the last enable.
 */
using UnityEngine;

public class AutoSelfDestruct : MonoBehaviour
{
	int mRegisteredCount;
	int mHiddenCount;
	int mDestroyedCount;

	void OnEnable()
	{
		mRegisteredCount = 0;
		mHiddenCount = 0;
		mDestroyedCount = 0;
	}

	public void registerChildDestructible()
	{
		mRegisteredCount++;
	}

	public void onChildHidden()
	{
		mHiddenCount++;
	}

	public void onChildDestroyed()
	{
		mDestroyedCount++;
		if (mDestroyedCount >= mRegisteredCount && mHiddenCount >= mRegisteredCount)
			ObjectPool.instance.PoolObject(gameObject);
	}
}
