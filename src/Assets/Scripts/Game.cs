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
		Tweener psuhContActTweenFwd = mSwipeInput.DOLocalMoveY(mSwipeInputStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener psuhContActTweenBwd = mSwipeInput.DOLocalMoveY(mSwipeInputStart, mDuration).SetEase(mEaseOutMode).SetRelative();
		
		Tweener psuhPasTweenFwd = mScore.DOLocalMoveY(mScoreStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener psuhPasTweenBwd = mScore.DOLocalMoveY(mScoreStart, mDuration).SetEase(mEaseOutMode).SetRelative();
		
		Tweener psuhTweenFwd = mPauseButton.DOLocalMoveY(mPauseStart, mDuration).SetEase(mEaseInMode).From(true);
		Tweener psuhTweenBwd = mPauseButton.DOLocalMoveY(mPauseStart, mDuration).SetEase(mEaseOutMode).SetRelative();

		mSlideInSequence = DOTween.Sequence();
		mSlideInSequence.Insert(0, psuhContActTweenFwd);
		mSlideInSequence.Insert(0, psuhTweenFwd);
		mSlideInSequence.Insert(0, psuhPasTweenFwd);
		mSlideInSequence.SetAutoKill(false).Pause().SetUpdate(true);
		
		mSlideOutSequence = DOTween.Sequence();
		mSlideOutSequence.Insert(0, psuhContActTweenBwd);
		mSlideOutSequence.Insert(0, psuhTweenBwd);
		mSlideOutSequence.Insert(0, psuhPasTweenBwd);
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
			if (StateMachine.instance.mActiveState == this)
			{
				if (GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled)
					StateMachine.instance.requestState("Pause");
			}
		}
	}
}
