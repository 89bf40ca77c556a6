/*
 * Streams level sequences ahead of the camera and keeps world coordinates small. Each
 * LevelSequence spawn returns the anchor where the next one attaches. That anchor is stored in
 * mNextSequencePoint, so start, random and bonus sequences chain end to end under _Transform. When
 * the camera passes mResetPositionThreshold, every spawned child and the anchor shift left and
 * EvtOnResetPosition informs listeners. Layer indices and combined masks are looked up lazily and
 * cached.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    /// <summary>
    /// Each cache uses -1 as "not looked up yet"; NameToLayer also returns -1 for an unknown name,
    /// so a missing layer is looked up again on every read.
    /// </summary>
    private static int sDestructibleLayer = -1;
    private static int sTerrainLayer = -1;
    private static int sMovableLayer = -1;
    private static int sPlayerLayer = -1;
    private static int sUILayer = -1;

    public static int DestructibleLayer
    {
        get
        {
            if(PlatformManager.sDestructibleLayer == -1)
            {
                PlatformManager.sDestructibleLayer = LayerMask.NameToLayer("Destructibles");
            }
            return PlatformManager.sDestructibleLayer;
        }
    }

    public static int TerrainLayer
    {
        get
        {
            if(PlatformManager.sTerrainLayer == -1)
            {
                PlatformManager.sTerrainLayer = LayerMask.NameToLayer("Terrain");
            }
            return PlatformManager.sTerrainLayer;
        }
    }

    public static int MovableLayer
    {
        get
        {
            if(PlatformManager.sMovableLayer == -1)
            {
                PlatformManager.sMovableLayer = LayerMask.NameToLayer("MovingObject");
            }
            return PlatformManager.sMovableLayer;
        }
    }

    public static int PlayerLayer
    {
        get
        {
            if(PlatformManager.sPlayerLayer == -1)
            {
                PlatformManager.sPlayerLayer = LayerMask.NameToLayer("Player");
            }
            return PlatformManager.sPlayerLayer;
        }
    }
    
    public static int UILayer
    {
        get
        {
            if(PlatformManager.sUILayer == -1)
            {
                PlatformManager.sUILayer = LayerMask.NameToLayer("UI");
            }
            return PlatformManager.sUILayer;            
        }
    }

    /// <summary>
    /// The singleton.
    /// </summary>
    /// <value>The instance.</value>
    public static PlatformManager instance { get; private set; }

    /// <summary>
    /// The time in seconds when the give instance of a destructible can be removed
    /// </summary>
    public static float sKillDistance = -10;

    /// <summary>
    /// 0 marks the mask as not yet built; a built mask is nonzero because each OR'd term sets one
    /// bit.
    /// </summary>
    private static int sDestructibleTerrainMask = 0;
    public static int DestructibleTerrainMask
    {
        get
        {
            if (sDestructibleTerrainMask == 0) {
                // Each layer index becomes one bit; for example, layers 8 and 9 give (1<<8)|(1<<9)
                // = 768.
                sDestructibleTerrainMask = (1 << PlatformManager.DestructibleLayer) | (1 << PlatformManager.TerrainLayer);
            }
            return sDestructibleTerrainMask;
        }
    }

    private static int sMovablePlayerDestructibleMask = 0;
    public static int MovablePlayerDestructibleMask
    {
        get
        {
            if (sMovablePlayerDestructibleMask == 0) {
                sMovablePlayerDestructibleMask = (1 << PlatformManager.MovableLayer) | 
                (1 << PlatformManager.PlayerLayer) |
                (1 << PlatformManager.DestructibleLayer);
            }

            return sMovablePlayerDestructibleMask;
        }
    }
    
    private static int sPlayerDestructibleTerrainMask = 0;
    public static int PlayerDestructibleTerrainMask
    {
        get
        {
            if (sPlayerDestructibleTerrainMask == 0) {
                sPlayerDestructibleTerrainMask = (1 << PlatformManager.PlayerLayer) |
                (1 << PlatformManager.DestructibleLayer) | 
                (1 << PlatformManager.TerrainLayer);
            }
            return sPlayerDestructibleTerrainMask;
        }
    }

    //! The points where the next sequence will be spawned
    private Vector2 mNextSequencePoint;

    /// <summary>
    /// The argument is the distance everything was shifted left, equal to mResetPositionThreshold.
    /// </summary>
    public event System.Action< float > EvtOnResetPosition;

    private Transform mCameraTransform;
    public float mResetPositionThreshold = 5;
    public event System.Action< Transform > EvtOnPlaformDestroyed;

    /// <summary>
    /// The container transform where we store our spawned level sequence
    /// </summary>
    /// <value>The transform.</value>
    public Transform _Transform {
        get;
        private set;
    }

    void Awake()
    {
        if (PlatformManager.instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        PlatformManager.instance = this;
        mCameraTransform = Camera.main.transform;
        // _Transform must be set before spawnStartSequence, which parents the start sequence under
        // it; the subscription below needs GameManager.instance, so GameManager must have awoken
        // first.
        _Transform = transform;
        spawnStartSequence();
        
        GameManager.instance.EvtOnRestart += onRestart;
    }


    void LateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        // spawn new sequence until we are outside of the Cmaera view
        while (Camera.main.WorldToViewportPoint(mNextSequencePoint).x <= 1)
        {
            // Viewport x above 1 is past the camera's right edge, so sequences keep spawning until
            // the next anchor lies off-screen; each spawn advances mNextSequencePoint.
            spawnNextSequence();
        }

        // keep the x coordinate at a reasonable number so we dont overflow
        if (mCameraTransform.localPosition.x >= mResetPositionThreshold)
        {
            // Example: threshold 5, camera at x 5.2, anchor at 12; the anchor becomes 7 and every
            // child moves 5 left, so their spacing relative to the anchor is kept.
            mNextSequencePoint.x -= mResetPositionThreshold;

            int numChild = _Transform.childCount;
            for (int i = 0; i < numChild; ++i)
            {
                Transform child = _Transform.GetChild(i).transform;

                Vector3 pos = child.localPosition;
                pos.x -= mResetPositionThreshold;
                child.localPosition = pos;
            }
            
            if (EvtOnResetPosition != null)
            {
                // Parallax re-records the camera position on this event, so the shift is not read
                // as camera movement.
                EvtOnResetPosition(mResetPositionThreshold);
            }
        }

        // DEBUG ONLY
        if (Input.GetKeyDown(KeyCode.R))
        {
            // The R key restarts through GameManager, which raises EvtOnRestart and so reaches
            // onRestart below.
            GameManager.instance.restart();
        }
    }

    void onRestart()
    {
        // Spawns the start sequence at the current anchor, after whatever was already spawned.
        spawnStartSequence();
    }

    void spawnStartSequence()
    {
        // setup first sequence
        LevelSequence startSeq = LevelManager.instance.mStartSequence.GetComponent< LevelSequence >();
        mNextSequencePoint = startSeq.spawnSequence(mNextSequencePoint, _Transform);
    }
    
    void spawnNextSequence()
    {
        // setup next sequence
        LevelSequence randomSeq = LevelManager.instance.getRandomSequence(GameManager.instance.CurrentLevel);

        // The sequence is picked at random from those tagged with GameManager's CurrentLevel;
        // LevelManager avoids repeating the previous pick when the level has two or more.
        mNextSequencePoint = randomSeq.spawnSequence(mNextSequencePoint, _Transform);
    }

    public void spawnBonusSequence()
    {
        LevelSequence startSeq = LevelManager.instance.mBonusSequence.GetComponent< LevelSequence >();
        // Called from GameManager.updateDifficulty when distance reaches its bonus countdown;
        // chained at the anchor, it appears after the sequences already spawned ahead of the
        // camera.
        mNextSequencePoint = startSeq.spawnSequence(mNextSequencePoint, _Transform);
    }

    public void notifyPlaformDestroyed(Transform who)
    {
        if (EvtOnPlaformDestroyed != null)
        {
            EvtOnPlaformDestroyed(who);
        }
    }
}
