using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
	//! Reference to the camera controller
	public ChaseCamera mChaseCam;

	//! The main character
	public Movable mHero;

	//! The thresholds that increment the current level.
	public float[] mDifficultyIncrementThreshold;

	//! When current score reaches this thresholds, game will attempt to
	// create bonus sequence.
	private float mNextBonusSequenceCountDown;
	
	//! Event generture */
	public event System.Action<Movable> EvtOnHeroChanged;
	public event System.Action<int> EvtOnDestructibleDestroyed;
	public event System.Action EvtOnRestart;
	public event System.Action EvtOnGameStart;
	public event System.Action EvtOnHeroDied;
	public event System.Action EvtOnGameOver;

	/// <summary>
	/// Gets the time passed since the start of the game.
	/// </summary>
	/// <value>The time since game started.</value>
	public float TimeSinceGameStarted { get; private set; }
	
	public float TimeElapsedSinceGameStarted {
		get {
			// mEndGameTime stays infinite until the hero dies, so after death the elapsed time
			// freezes at the moment of death instead of growing with Time.time.
			if (mEndGameTime != float.PositiveInfinity)
			{
				return mEndGameTime - TimeSinceGameStarted;
			}
			
			return Time.time - TimeSinceGameStarted;
		}		
	}

	/// <summary>
	/// Gets the distance traveled since the start of the game.
	/// </summary>
	/// <value>The distance traveled.</value>
	public float DistanceTraveled { get; private set; }

	public int DestructibleDestroyed { get; private set; }

	//! The time that the hero died. Used to stop distance calculation
	private float mEndGameTime = float.PositiveInfinity;

	private void resetStats()
	{
		TimeSinceGameStarted = Time.time;
		DistanceTraveled = 0;
		DestructibleDestroyed = 0;
		
		GlobalStats.instance.lastScore = 0;
		mEndGameTime = float.PositiveInfinity;
	}
	
	public void incrementDestructibleDestroyedCounter()
	{
		// GameStarted follows swapHero, so kills are not counted while no hero is set.
		if (!GameStarted)
		{
			return;
		}
		
		DestructibleDestroyed += 1;
		if (EvtOnDestructibleDestroyed != null)
		{
			EvtOnDestructibleDestroyed(DestructibleDestroyed);
		}		
	}

	/// <summary>
	/// The GameManager singleton.
	/// </summary>
	/// <value>The instance.</value>
	static public GameManager instance { get; private set;}

	//! The level where we should spawn the next level sequence.
    public int mDebugLevel = -1;
	public int CurrentLevel { get; private set; }
    public float NextDifficultyIncrement { get; private set; }
	public float mBonusSequenceDistance = 100;

	/// <summary>
	/// Gets a value indicating whether the game is started.
	/// </summary>
	/// <value><c>true</c> if game started; otherwise, <c>false</c>.</value>
	public bool GameStarted { get; private set; }

	public bool GameStartedOrInIntro {
		get {
			// True from resetStats until notifyHeroDied sets a finite end time.
			return mEndGameTime == float.PositiveInfinity;
		}
	}

	public void swapHero(Movable newHero)
	{
		// Passing null marks the game as not started and also detaches the chase camera.
		GameStarted = (newHero != null);
		mHero = newHero;
		mChaseCam.mTarget = (newHero != null) ? newHero.transform : null;

		if (EvtOnHeroChanged != null)
		{
			EvtOnHeroChanged(newHero);
		}
	}
	
	public void restart()
	{
		resetStats();

        // Starts one level below the target because updateDifficulty below increments it at once
        // (distance 0 reaches threshold 0), e.g. mDebugLevel 3 gives 2, then 3.
        CurrentLevel = Mathf.Max(mDebugLevel - 1, -1);
		mNextBonusSequenceCountDown = mBonusSequenceDistance;
        NextDifficultyIncrement = 0;
        updateDifficulty();
		
		
		if (EvtOnRestart != null)
		{
			EvtOnRestart();
		}
	}
	
	public void quit()
	{
	}
	
	public void notifyHeroDied()
	{
		mEndGameTime = Time.time;
		
		if (EvtOnHeroDied != null)
		{
			EvtOnHeroDied();
		}
	}
	
	public void notifyGameOver()
	{
		swapHero(null);
		
		if (EvtOnGameOver != null)
		{
			EvtOnGameOver();
		}
	}	
	
	public void notifyGameStart()
	{
		resetStats();
		
		GA.API.Design.NewEvent("Start");

		if (EvtOnGameStart != null)
		{
			EvtOnGameStart();
		}
	}

	private void updateDifficulty() {

		// Checked before the early return so bonus spacing does not depend on difficulty; with a
		// distance of 100 bonuses spawn at 100, 200, 300.
		if (DistanceTraveled >= mNextBonusSequenceCountDown)
		{
			mNextBonusSequenceCountDown += mBonusSequenceDistance;
			PlatformManager.instance.spawnBonusSequence();
		}

        if (DistanceTraveled < NextDifficultyIncrement)
        {
            return;
        }

        int numThresholds = mDifficultyIncrementThreshold.Length;
		
		// Thresholds are gaps between levels, e.g. {50, 80} raises the level at 50 and 130; after
		// that CurrentLevel equals Length and further increments stop.
		if (numThresholds <= ++CurrentLevel)
        {
			NextDifficultyIncrement = float.PositiveInfinity;
        } else {
        	NextDifficultyIncrement += mDifficultyIncrementThreshold[CurrentLevel];
        }
    }

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;

		resetStats();
		
		mNextBonusSequenceCountDown = mBonusSequenceDistance;
        CurrentLevel = Mathf.Max(mDebugLevel - 1, -1);
        updateDifficulty();
	}

    void FixedUpdate()
    {
        if (mHero == null)
        {
            return;
        }

        if (!GameStartedOrInIntro)
        {
            // Keeps the dead hero on screen for one second; notifyGameOver clears mHero, so this
            // fires only once.
            if (Time.time - mEndGameTime >= 1f)
            {
                notifyGameOver();
                StateMachine.instance.requestState("GameOver");
            }
            return;
        }

        // Only horizontal velocity counts, so moving left lowers the distance.
        DistanceTraveled += mHero._RigidBody.velocity.x * Time.deltaTime;
        updateDifficulty();
    }
}
