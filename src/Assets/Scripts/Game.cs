/*
 * Slides the swipe area, pause button and score onto the screen when gameplay starts and off when
 * it ends, using two reusable tween sequences built once in Awake. OnEnter shows these elements,
 * waits for the slide-in, then unpauses time. OnExit pauses time first if the next state is Pause,
 * waits for the slide-out, then hides them. Both sequences ignore the time scale, so they still
 * play while time is frozen.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using ChartboostSDK;

public class Game : State 
{
	public Transform mSwipeInput = null;
	public Transform mPauseButton = null;
	public Transform mScore = null;
	
	public float mDuration;
	
	public float mSwipeInputStart = 0;
	public float mPauseStart = 0;
	public float mScoreStart = 0;
	
	public Ease mEaseInMode;
	public Ease mEaseOutMode;
	
	private Sequence mSlideInSequence = null;
	private Sequence mSlideOutSequence = null;

	void Awake()
	{
		// From(true) makes each slide-in start offset by its Start value and end at the element's
		// layout position; e.g. a start of -300 from y 0 moves from -300 to 0, and the matching
		// SetRelative slide-out moves from 0 back to -300.
		Tweener swipeInputTweenFwd = mSwipeInput.DOLocalMoveY(mSwipeInputStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener swipeInputTweenBwd = mSwipeInput.DOLocalMoveY(mSwipeInputStart, mDuration).SetEase(mEaseOutMode).SetRelative();
		
		Tweener scoreTweenFwd = mScore.DOLocalMoveY(mScoreStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener scoreTweenBwd = mScore.DOLocalMoveY(mScoreStart, mDuration).SetEase(mEaseOutMode).SetRelative();
		
		Tweener pauseTweenFwd = mPauseButton.DOLocalMoveY(mPauseStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener pauseTweenBwd = mPauseButton.DOLocalMoveY(mPauseStart, mDuration).SetEase(mEaseOutMode).SetRelative();

		mSlideInSequence = DOTween.Sequence();
		mSlideInSequence.Insert(0, swipeInputTweenFwd);
		mSlideInSequence.Insert(0, pauseTweenFwd);
		mSlideInSequence.Insert(0, scoreTweenFwd);
		// The sequence is kept alive and paused so Restart can replay it on every entry, and
		// SetUpdate(true) lets it run while the time scale is zero.
		mSlideInSequence.SetAutoKill(false).Pause().SetUpdate(true);
		
		mSlideOutSequence = DOTween.Sequence();
		mSlideOutSequence.Insert(0, swipeInputTweenBwd);
		mSlideOutSequence.Insert(0, pauseTweenBwd);
		mSlideOutSequence.Insert(0, scoreTweenBwd);
		mSlideOutSequence.SetAutoKill(false).Pause().SetUpdate(true);
	}
	
	public override IEnumerator OnEnter()
	{
		if (!Chartboost.hasInterstitial(CBLocation.GameOver))
			Chartboost.cacheInterstitial(CBLocation.GameOver);
		
		mSwipeInput.gameObject.SetActive(true);
		mPauseButton.gameObject.SetActive(true);
		mScore.gameObject.SetActive(true);
		mSlideInSequence.Restart(true);
		
		while (mSlideInSequence.IsPlaying())
			yield return null;
		
		TimeManipulator.paused = false;
	}
	
	public override IEnumerator OnExit()
	{
		if (StateMachine.instance.getRequestedState() == "Pause")
			TimeManipulator.paused = true;

		mSlideOutSequence.Restart(true);
		while (mSlideOutSequence.IsPlaying())
			yield return null;
		
		mSwipeInput.gameObject.SetActive(false);
		mPauseButton.gameObject.SetActive(false);
		mScore.gameObject.SetActive(false);
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Only a backgrounding while this state is active and the hero can move requests
			// Pause.
			if (StateMachine.instance.mActiveState == this)
			{
				if (GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled)
					StateMachine.instance.requestState("Pause");
			}
		}
	}
}
