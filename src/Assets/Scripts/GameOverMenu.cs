/*
 * Shows the end-of-game screen: it records the game in the global stats, displays score, best and
 * medal, and animates a fade, panel, title, buttons and a looping shine. Awake measures the screen
 * edges through the UI camera and builds paused, reusable sequences that ignore the time scale.
 * OnExit awaits an interstitial every third game, slides everything out, then restarts the game
 * through GameManager.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using DG.Tweening.Core;
using GA;

using ChartboostSDK;

public class GameOverMenu : State 
{
	public Transform mRoot = null;
	public Transform mPanel = null;
	public Transform mTitle = null;
	
	public Transform mButtonAnchor = null;
	
	public tk2dSprite mFadeBg = null;
	
	public tk2dTextMesh mScoreValue = null;
	public tk2dTextMesh mBestValue = null;
	
	public Medal mMedal = null;
	
	public Transform mShine = null;
	
	public float mDuration;
	
	public float mTopSlideInStart = 0.0f;
	public float mBottomSlideInStart = 0.0f;
	public Ease mEaseInMode;
	public Ease mEaseOutMode;
	
	private Sequence mSlideInSequence = null;
	private Sequence mSlideOutSequence = null;
	
	private Sequence mShineSequence;
	
	void Awake()
	{
		tk2dUIManager mgr = tk2dUIManager.Instance;
		Camera cam = mgr.GetUICameraForControl(mTitle.gameObject);

		Vector3 bottomLeft = cam.ViewportToWorldPoint(Vector3.zero);
		Vector3 topRight = cam.ViewportToWorldPoint(Vector3.one);
		
		// Slide targets sit at the visible screen edges, pushed further out by the inspector
		// offsets.
		float yTop = topRight.y + mTopSlideInStart;
		float yBottom = bottomLeft.y + mBottomSlideInStart;

		// From() makes the backdrop fade in from alpha 0 to its set alpha, and the slide-out tween
		// fades it back to 0.
		Tweener fadeTweenFwd = DOTween.ToAlpha(() => mFadeBg.color, x => mFadeBg.color = x, 0f, mDuration).From();
		Tweener fadeTweenBwd = DOTween.ToAlpha(() => mFadeBg.color, x => mFadeBg.color = x, 0f, mDuration);
		
		Tweener panelTweenFwd = mPanel.DOLocalMoveY(yBottom, mDuration).SetEase(mEaseInMode).From();
		Tweener panelTweenBwd = mPanel.DOLocalMoveY(yBottom, mDuration).SetEase(mEaseOutMode);
		
		Tweener titleTweenFwd = mTitle.DOLocalMoveY(yTop, mDuration).SetEase(mEaseInMode).From();
		Tweener titleTweenBwd = mTitle.DOLocalMoveY(yTop, mDuration).SetEase(mEaseOutMode);
		
		mSlideInSequence = DOTween.Sequence();
		mSlideInSequence.Insert(0, fadeTweenFwd);
		mSlideInSequence.Insert(0, panelTweenFwd);
		mSlideInSequence.Insert(0, titleTweenFwd);
		mSlideInSequence.SetAutoKill(false).Pause().SetUpdate(true);
		
		mSlideOutSequence = DOTween.Sequence();
		// On exit the title leaves first, and the fade and panel follow 0.1 s later.
		mSlideOutSequence.Insert(0.1f, fadeTweenBwd);
		mSlideOutSequence.Insert(0.1f, panelTweenBwd);
		mSlideOutSequence.Insert(0f, titleTweenBwd);
		mSlideOutSequence.SetAutoKill(false).Pause().SetUpdate(true);
		
		int childCount = mButtonAnchor.childCount;
		for (int i = 0; i < childCount; ++i)
		{
			Transform child = mButtonAnchor.GetChild(i);
			Tweener tweenIn = child.DOMoveY(yBottom, mDuration * 0.6f).SetEase(mEaseInMode).From();
			Tweener tweenOut = child.DOMoveY(yBottom, mDuration * 0.6f).SetEase(mEaseOutMode);
			
			// Buttons arrive one by one and leave in reverse order; with three children they enter
			// at 0.2, 0.3 and 0.4 s and exit at 0.2, 0.1 and 0 s, each taking 60% of mDuration.
			mSlideInSequence.Insert(0.2f + i * 0.1f, tweenIn);
			mSlideOutSequence.Insert((childCount - i - 1) * 0.1f, tweenOut);
		}
		
		// Eight one-second yoyo loops last 8 s, as long as the full turn, and an even count ends
		// at the start scale, so the endlessly looping sequence repeats without a jump.
		Tweener scaleTween = mShine.DOScale(new Vector3(0.5f, 0.5f, 1.0f), 1.0f).SetLoops(8, LoopType.Yoyo);
		Tweener rotTween = mShine.DOLocalRotate(new Vector3(0, 0, 360), 8.0f).SetRelative().SetEase(Ease.Linear);
		
		mShineSequence = DOTween.Sequence();
		mShineSequence.Insert(0, scaleTween);
		mShineSequence.Insert(0, rotTween);
		mShineSequence.SetLoops(-1);
		
		mShineSequence.SetAutoKill(false).Pause().SetUpdate(true);
	}
	
	public override IEnumerator OnEnter()
	{
		GlobalStats.instance.gamePlayedCount++;
		GlobalStats.instance.UpdateBestScore();

		// The "#,0" format groups thousands, e.g. 12345 shows as 12,345 where the culture uses
		// commas.
		mScoreValue.text = GlobalStats.instance.lastScore.ToString("#,0");
		mBestValue.text = GlobalStats.instance.bestScore.ToString("#,0");
		
		GA.API.Design.NewEvent("Score", GlobalStats.instance.lastScore);
		GA.API.Design.NewEvent("Duration", GameManager.instance.TimeElapsedSinceGameStarted);

		mMedal.show(GlobalStats.instance.lastScore);

		mRoot.gameObject.SetActive(true);
		mSlideInSequence.Restart(true);
		mShineSequence.Play();
		
		while (mSlideInSequence.IsPlaying())
			yield return null;
	}
	
	public override IEnumerator OnExit()
	{	
		// The count was raised in OnEnter, so the ad is awaited after games 3, 6, 9 and so on,
		// before the menu slides away.
		if (GlobalStats.instance.gamePlayedCount % 3 == 0)
		{
			yield return StartCoroutine(ChartboostHandler.instance.showIntersitial(CBLocation.GameOver));
		}
		
		mSlideOutSequence.Restart(true);
		while (mSlideOutSequence.IsPlaying())
			yield return null;
		
		mRoot.gameObject.SetActive(false);
		GameManager.instance.restart();
		mShineSequence.Pause();
		
		mMedal.hide();
	}
}
