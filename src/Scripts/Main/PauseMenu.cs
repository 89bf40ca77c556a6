/*
 * Runs the pause menu as a state. Awake builds slide-in and slide-out sequences for the fade,
 * background, title, play button and other buttons, and runs them on unscaled time. OnExit
 * restarts the game when the pause is left for the main menu while the hero is moving.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PauseMenu : State
{
	public Transform mRoot;
	public Transform mBackground;
	public Transform mTitle;
	public Transform mPlayButton;
	public Transform mButtonAnchor;
	public tk2dSprite mFadeBg;
	public float mDuration;
	public float mTopSlideInStart;
	public float mBottomSlideInStart;
	public Ease mEaseInMode;
	public Ease mEaseOutMode;
	Sequence mSlideInSequence;
	Sequence mSlideOutSequence;

	void Awake()
	{
		Camera cam = tk2dUIManager.Instance.GetUICameraForControl (mTitle.gameObject);
		// The slide start lines sit beyond the screen edges, offset by the inspector values.
		float bottom = cam.ViewportToWorldPoint(Vector3.zero).y + mBottomSlideInStart;
		float top = cam.ViewportToWorldPoint(Vector3.one).y + mTopSlideInStart;

		// The fade-in goes from alpha 0 up to the sprite's current alpha; the fade-out goes down
		// to 0.
		Tweener fade_in = DOTween.ToAlpha (() => {
			return mFadeBg.color;
		}, (Color x) => {
			mFadeBg.color = x;
		}, 0f, mDuration).From ();
		Tweener fade_out = DOTween.ToAlpha (() => {
			return mFadeBg.color;
		}, (Color x) => {
			mFadeBg.color = x;
		}, 0f, mDuration);
		Tweener back_in = mBackground.DOLocalMoveY(bottom, mDuration).From().SetEase(mEaseInMode);
		Tweener back_out = mBackground.DOLocalMoveY(bottom, mDuration).SetEase(mEaseOutMode);
		Tweener title_in = mTitle.DOLocalMoveY (top, mDuration).From ().SetEase (mEaseInMode);
		Tweener title_out = mTitle.DOLocalMoveY (top, mDuration).SetEase (mEaseOutMode);
		Tweener play_in = mPlayButton.DOLocalMoveY(bottom, mDuration).From().SetEase(mEaseInMode);
		Tweener play_out = mPlayButton.DOLocalMoveY(bottom, mDuration).SetEase(mEaseOutMode);
		
		// SetUpdate(true) makes the sequences ignore Time.timeScale, so they still animate while
		// the game is paused.
		mSlideInSequence = DOTween.Sequence ().Insert (0, fade_in).Insert (0, back_in).Insert (0, title_in).Insert (0, play_in).SetAutoKill (false).Pause ().SetUpdate (true);
		// On exit the title and play button leave first, and the background and fade follow 0.2 s
		// later.
		mSlideOutSequence = DOTween.Sequence ().Insert (0.2f, fade_out).Insert (0.2f, back_out).Insert (0, title_out).Insert (0, play_out).SetAutoKill (false).Pause ().SetUpdate (true);
		
		int cnt = mButtonAnchor.childCount;
		for (int i = 0; i < cnt; ++i) {
			Transform t = mButtonAnchor.GetChild (i);
			
			Tweener in_T = t.DOMoveY (bottom, mDuration * 0.6f).From ().SetEase (mEaseInMode);
			Tweener out_T = t.DOMoveY (bottom, mDuration * 0.6f).SetEase (mEaseOutMode);
			
			mSlideInSequence.Insert (0.2f + i * 0.1f, in_T);
			mSlideOutSequence.Insert (((cnt - i) - 1) * 0.1f, out_T);
		}
	}

	public override IEnumerator OnEnter()
	{
		mPlayButton.gameObject.SetActive (true);
		mRoot.gameObject.SetActive (true);
		mSlideInSequence.Restart (true);
		while (mSlideInSequence.IsPlaying()) {
			yield return null;
		}
	}
	
	public override IEnumerator OnExit()
	{
		mSlideOutSequence.Restart (true);
		while (mSlideOutSequence.IsPlaying()) {
			yield return null;
		}
		
		// Restarts only when the next state is MainMenu and the hero's BehaviorMove is enabled.
		if (StateMachine.instance.getRequestedState() == "MainMenu" && GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled) {
			GameManager.instance.restart();
		}
		
		mPlayButton.gameObject.SetActive (false);
		mRoot.gameObject.SetActive (false);
	}
}
