/*
 * Replays the particle system from a cleared state each time the object is enabled. When no
 * particles remain alive, it deactivates the object, returns it to ObjectPool, or both, according
 * to its flags.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleOneShot : MonoBehaviour {
	
	public bool UseLightProbe;
	public bool ReturnToPool;
	public bool DeactivateSelf = true;
	
	void Awake () {
		if(UseLightProbe)
			GetComponent<ParticleSystemRenderer>().useLightProbes = true;
	}
	
	void OnEnable()
	{
		particleSystem.Clear();
		particleSystem.Play ();
	}
	
	void LateUpdate ()
	{
		if (!particleSystem.IsAlive()) 
		{
			if(DeactivateSelf) gameObject.SetActive(false);
			if(ReturnToPool)   ObjectPool.instance.PoolObject(gameObject);
		}
	}
}
