// Stand-in for Unity's UnityEngine: AudioClip and AudioSource (nothing is heard; Play logs the clip's name)
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField]
        int mSamples;
        [SerializeField]
        int mFrequency = 44100;

        public float length
        {
            get { return mFrequency > 0 ? (float)mSamples / mFrequency : 0f; }
        }

        /// <summary>
        /// The channels and stream arguments are ignored, unlike Unity, which builds the clip with
        /// them.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.mSamples = lengthSamples;
            clip.mFrequency = frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        bool mPlaying;
        float mTime;

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            if (clip == null)
                return;
            Debug.Log("sound: " + clip.name);
            mPlaying = true;
            mTime = 0f;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        void OnDisable()
        {
            mPlaying = false;
        }

        void Update()
        {
            if (!mPlaying)
                return;
            mTime += Time.deltaTime;
            float length = clip != null ? clip.length : 0f;
            if (mTime >= length)
            {
                if (loop && length > 0f)
                {
                    mTime %= length;
                }
                else
                {
                    mTime = 0f;
                    mPlaying = false;
                }
            }
        }
    }
}
