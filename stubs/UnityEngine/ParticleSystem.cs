// Stand-in for Unity's UnityEngine: ParticleSystem (particles counted and aged, nothing drawn)
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float lifetime;
        }

        public float duration = 5f;
        public float startLifetime = 5f;
        public float emissionRate = 10f;
        public int maxParticles = 1000;
        public bool loop = true;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;

        List<Particle> mParticles = new List<Particle>();
        bool mPlaying;
        float mTime;
        float mEmitDebt;

        public int particleCount
        {
            get { return mParticles.Count; }
        }

        public void Play()
        {
            if (mPlaying)
                return;
            mPlaying = true;
            mTime = 0f;
            mEmitDebt = 0f;
        }

        public void Clear()
        {
            mParticles.Clear();
        }

        public bool IsAlive()
        {
            return mPlaying && enableEmission || mParticles.Count > 0;
        }

        public int GetParticles(Particle[] particles)
        {
            int count = Mathf.Min(particles.Length, mParticles.Count);
            mParticles.CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            mParticles.Clear();
            for (int i = 0; i < size; ++i)
            {
                if (particles[i].lifetime > 0f)
                    mParticles.Add(particles[i]);
            }
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable()
        {
            mPlaying = false;
            Clear();
        }

        void Update()
        {
            float dt = Time.deltaTime;
            for (int i = mParticles.Count - 1; i >= 0; --i)
            {
                Particle p = mParticles[i];
                p.lifetime -= dt;
                if (p.lifetime <= 0f)
                    mParticles.RemoveAt(i);
                else
                    mParticles[i] = p;
            }

            if (!mPlaying)
                return;
            mTime += dt;
            if (mTime >= duration)
            {
                if (!loop)
                {
                    mPlaying = false;
                    return;
                }
                mTime = duration > 0f ? mTime % duration : 0f;
            }
            // Only the rate emits here, with no bursts, unlike Unity's emission module.
            if (enableEmission)
            {
                mEmitDebt += emissionRate * dt;
                int count = (int)mEmitDebt;
                mEmitDebt -= count;
                for (int i = 0; i < count && mParticles.Count < maxParticles; ++i)
                {
                    // Each particle keeps the position it was emitted at and has no velocity, size
                    // or colour, unlike Unity, which moves particles by their start speed.
                    Particle p = new Particle();
                    p.position = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
                    p.lifetime = startLifetime;
                    mParticles.Add(p);
                }
            }
        }
    }
}
