/*
 * Restarts an effect's sprite animation, particle system and audio each time its object is
 * enabled. When DeactivateSelf or ReturnToPool is set, it deactivates the object, pools it, or
 * both, once every non-looping part has stopped and MinDuration has elapsed. OnEnable counts the
 * one-shot parts in mActiveSystemCount and marks each as not done. LateUpdate decrements the count
 * as each part stops. While enabled, the object also handles PlatformManager position resets by
 * shifting its world-space particles.
 */
using UnityEngine;

public class ObjectPoolInstance : MonoBehaviour {
	
	public bool ParticleUseLightProbe;
	public bool DeactivateSelf;
	public bool ReturnToPool;
	public float MinDuration;
	
	private tk2dSpriteAnimator mSpriteAnimation;
	private ParticleSystem mParticleSystem;
	private AudioSource mAudioSource;
	
	private int mActiveSystemCount;
	private bool mParticleSystemDone = true;
	private bool mSpriteAnimationDone = true;
	private bool mAudioSourceDone = true;
	private float mDurationCountdown;
	
	void Awake () 
	{
		mSpriteAnimation = GetComponentInChildren<tk2dSpriteAnimator>();
		// particleSystem and audio are Unity's shortcut properties for components on this object
		// only. The sprite animator is also searched for in children.
		mParticleSystem = particleSystem;
		mAudioSource = audio;
		
		if(ParticleUseLightProbe)
		{
			var psRenderer = GetComponent<ParticleSystemRenderer>();
			if(psRenderer)
				psRenderer.useLightProbes = true;
		}
	}
	
	void OnEnable()
	{
		mActiveSystemCount = 0;
		// Every part starts as done, so a part that is absent or looping never keeps the count
		// above zero.
		mSpriteAnimationDone = mParticleSystemDone = mAudioSourceDone = true;
		mDurationCountdown = MinDuration;
		
		if(mSpriteAnimation)
		{
			// restart animation
			mSpriteAnimation.Stop();
			mSpriteAnimation.Play();
			// Only a clip with wrap mode Once ends by itself, so only that case is waited on.
			tk2dSpriteAnimationClip.WrapMode mode = mSpriteAnimation.CurrentClip.wrapMode;
			if( mode == tk2dSpriteAnimationClip.WrapMode.Once )
			{
				mActiveSystemCount++;
				mSpriteAnimationDone = false;
			}
		}
		
		if(mParticleSystem)
		{
			mParticleSystem.Clear();
		 	mParticleSystem.Play();
			
			if(!mParticleSystem.loop)
			{
				mActiveSystemCount++;
				mParticleSystemDone = false;
			}
		}
		
		// When sound effects are disabled, the audio isn't started and isn't counted.
		if( mAudioSource
		&& GlobalStats.instance.soundFXEnabled )
		{
			mAudioSource.Play();
			if( !mAudioSource.loop )
			{
				mActiveSystemCount++;
				mAudioSourceDone = false;
			}
		}
		
		// The handler is removed again in OnDisable, so inactive pooled objects receive no resets.
		PlatformManager.instance.EvtOnResetPosition += onResetPosition;
	}
	
	void OnDisable()
	{
		PlatformManager.instance.EvtOnResetPosition -= onResetPosition;
	}
	
	/// <summary>
	/// Subtracts the offset from the x of every live particle. For example, a particle at x 105
	/// with an offset of 100 ends up at x 5. Local-space particles move with the transform and are
	/// left alone.
	/// </summary>
	void onResetPosition(float offset)
	{
		if(	!mParticleSystemDone 
		&&	mParticleSystem.IsAlive()
		&&	mParticleSystem.simulationSpace == ParticleSystemSimulationSpace.World )
		{
			// The buffer holds maxParticles entries so GetParticles can fill in every live
			// particle. Only the first len entries are written back.
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[mParticleSystem.maxParticles];
			int len = mParticleSystem.GetParticles(particles);
			for( int i=0; i<len; ++i )
			{
				ParticleSystem.Particle particle = particles[i];
				Vector3 pos = particle.position;
				pos.x -= offset;
				particle.position = pos;
				particles[i] = particle;
			}
			mParticleSystem.SetParticles(particles, len);
		}
	}
	
	void LateUpdate ()
	{
		if( !DeactivateSelf
		&&	!ReturnToPool )
		    return;
		
		if( !mSpriteAnimationDone
		&&	!mSpriteAnimation.Playing )
		{
			mActiveSystemCount--;
			mSpriteAnimationDone = true;
		}
		
		if( !mParticleSystemDone
		&&	!mParticleSystem.IsAlive() )
		{
			mActiveSystemCount--;
			mParticleSystemDone = true;
		}
		
		if( !mAudioSourceDone 
		&&	!mAudioSource.isPlaying )
		{
			mActiveSystemCount--;
			mAudioSourceDone = true;
		}
		
		// The countdown starts when the object is enabled and runs while parts still play, so
		// MinDuration is a minimum lifetime, not an extra delay.
		mDurationCountdown -= Time.deltaTime;
		
		if( mActiveSystemCount == 0 
		&&	mDurationCountdown <= 0 )
		{
			// When both flags are set, the object is deactivated and then pooled. Once inactive,
			// LateUpdate stops running.
			if(DeactivateSelf) gameObject.SetActive(false);
			if(ReturnToPool)   ObjectPool.instance.PoolObject(gameObject);
		}
	}
}
