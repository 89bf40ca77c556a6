using UnityEngine;

public class HeroSpawner : MonoBehaviour {

	public GameObject mHeroPrefab;

	void LateUpdate () {

		// spawn the prefab
		Transform selfT = transform;
		// Runs once: places the hero at this spawner's position under the same parent, then pools
		// the spawner so the next frame does not spawn again.
		GameObject heroObj = ObjectPool.instance.GetObjectForType(mHeroPrefab, selfT.parent, true, false);
		heroObj.transform.localPosition = selfT.localPosition;

		GameManager.instance.swapHero(heroObj.GetComponent< Movable >());
		
		// Disable the looping behavior for the intro
		// Leave the state in in limbo so we don't actually
		// have to change it back when the game starts
		GameManager.instance.mHero.GetComponent< BehaviorMove >().enabled = false;
		
		ObjectPool.instance.PoolObject(gameObject, true);
	}
}
