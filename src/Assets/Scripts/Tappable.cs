/*
 * Makes a pooled object blow up when tapped or hit: it hides itself, throws out debris prefabs
 * from the pool, lets its particles die out, and reports each stage to the parent
 * AutoSelfDestruct. Taps add a point and raise the destroyed counter, but collisions do not. Its
 * particles are shifted whenever PlatformManager resets positions.
 */
using UnityEngine;
using System.Collections;

public class Tappable : tk2dUIBaseItemControl 
{
	public FXPoint[] mDestroyedFX;
	
	private ParticleSystem[] mParticleSystems = null;
	public float mExplodeForce = 10.0f;
	
	void Awake()
	{
		mParticleSystems = GetComponentsInChildren<ParticleSystem>();
		uiItem.OnDown += OnTap;
	}
	
	void OnEnable()
	{
		// Re-enables what selfDestruct turned off, since the object may be reused from a pool.
		renderer.enabled = true;
		collider2D.enabled = true;
		uiItem.gameObject.SetActive(true);
		GetComponentInParent<AutoSelfDestruct>().registerChildDestructible();

		PlatformManager.instance.EvtOnResetPosition += onResetPosition;
		
		foreach (ParticleSystem sys in mParticleSystems)
		{
			sys.enableEmission = true;
			sys.Clear();
			sys.Play();
		}
	}
	
	void OnDisable()
	{
		PlatformManager.instance.EvtOnResetPosition -= onResetPosition;
	}
	
	void onResetPosition(float offset)
	{
		// Live particles move by the same amount as the reset; e.g. an offset of 100 moves a
		// particle from x 150 to x 50.
		Vector3 diff = Vector3.left * offset;
		foreach (ParticleSystem sys in mParticleSystems)
		{	
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[sys.maxParticles];
			int retCount = sys.GetParticles(particles);
			
			for (int i = 0; i < retCount; ++i)
				particles[i].position += diff;
			
			sys.SetParticles(particles, retCount);
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		StartCoroutine(selfDestruct());
	}
	
	void spawnDestroyedPrefab(FXPoint fx, Vector2 startVel)
	{
		Transform trans = transform;
		
		GameObject spawnObj = ObjectPool.instance.GetObjectForType(fx.mFXPrefab, trans.parent, true, false);

		Transform spawnTrans = spawnObj.transform;
		spawnTrans.position = trans.TransformPoint(fx.mVisualOffset);
		spawnTrans.rotation = trans.rotation;
		PrefabHelper.CopyState(spawnTrans, fx.mFXPrefab.transform, PrefabState.POSE);
		
		Rigidbody2D[] bodies = spawnObj.GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rb in bodies)
		{
			// Each body keeps the parent's velocity and is pushed outward from the spawn point; a
			// body exactly at that point gets a zero direction and no push.
			Vector2 dir = rb.position - (Vector2)spawnTrans.position;
			dir.Normalize();
			
			rb.velocity = startVel;
			rb.AddForce(dir * mExplodeForce);
		}
	}
	
	IEnumerator selfDestruct()
	{
		renderer.enabled = false;
		collider2D.enabled = false;
		uiItem.gameObject.SetActive(false);
		
		Vector2 startVel = Vector2.zero;
		Rigidbody2D ownBody = rigidbody2D;
		if (ownBody != null)
			startVel = ownBody.velocity;
		
		foreach (FXPoint fx in mDestroyedFX)
			spawnDestroyedPrefab(fx, startVel);
		
		foreach (ParticleSystem particleSystem in mParticleSystems)
			particleSystem.enableEmission = false;
			
		GetComponentInParent<AutoSelfDestruct>().onChildHidden();
		
		// Starting at 1 enters the loop, and each frame recounts the systems still holding
		// particles. onChildDestroyed therefore follows only once all are empty, or after one
		// frame if there are none.
		int doneCountdown = 1;
		while (doneCountdown > 0)
		{
			doneCountdown = mParticleSystems.Length;
			foreach (ParticleSystem particleSystem in mParticleSystems)
			{
				if (particleSystem.particleCount == 0)
					doneCountdown--;
			}

			yield return null;
		}
		
		GetComponentInParent<AutoSelfDestruct>().onChildDestroyed();
	}
	
	void OnTap()
	{
		StartCoroutine(selfDestruct());
		GlobalStats.instance.lastScore++;
		GameManager.instance.incrementDestructibleDestroyedCounter();
	}
}
