/*
 * Runs the main menu as a state. Awake builds paused, reusable DOTween sequences that slide the
 * top and bottom bars, title, buttons and credits in and out, plus a looping credits scroll and an
 * exit-notice pair. OnEnter may first wait for a startup interstitial, then plays the slide-in and
 * starts the credits once it ends. OnUpdate handles a double-Escape exit, and OnExit waits for the
 * slide-out before hiding everything.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainMenu : State
{
	public GameObject mMenuRoot;
	public tk2dSprite mMenuTop;
	public tk2dSprite mMenuBottom;
	public tk2dSprite mMenuTitle;
	public Transform mButtonAnchor;
	public Transform mCredits;
	public tk2dTextMesh mVersion;
	public float mDuration;
	public float mMenuTopStart;
	public float mMenuCenterLine;
	public float mMenuBottomStart;
	public Ease mEaseInMode;
	public Ease mEaseOutMode;
	Tweener mTitleFloatTweener;
	Sequence mSlideInSequence;
	Sequence mSlideOutSequence;
	Sequence mCreditsSequence;

	bool mStartup = true;

	public Transform mExitNotice;
	Tweener mExitNoticeSlideInTweener;
	Tweener mExitNoticeSlideOutTweener;
	float mExitGameThreshold = float.PositiveInfinity;

	void Awake()
	{
		Camera cam = tk2dUIManager.Instance.GetUICameraForControl (mMenuTitle.gameObject);
		float bottom = cam.ViewportToWorldPoint (Vector3.zero).y;
		float top = cam.ViewportToWorldPoint (Vector3.one).y;

		Transform title_t = mMenuTitle.transform;
		Transform top_t = mMenuTop.transform;
		Transform bottom_t = mMenuBottom.transform;

		// From() turns the tween into a move from mMenuTopStart to the current position; the out
		// tween goes the other way.
		Tweener menu_top_in = top_t.DOLocalMoveY (mMenuTopStart, mDuration).From ().SetEase (mEaseInMode);
		Tweener menu_top_out = top_t.DOLocalMoveY (mMenuTopStart, mDuration).SetEase (mEaseOutMode);

		Tweener menu_bottom_in = bottom_t.DOLocalMoveY (mMenuBottomStart, mDuration).From ().SetEase (mEaseInMode);
		Tweener menu_bottom_out = bottom_t.DOLocalMoveY (mMenuBottomStart, mDuration).SetEase (mEaseOutMode);

		Transform title_base = title_t.parent;
		Vector3 title_base_pos = title_base.localPosition;
		float title_base_in_y = title_base_pos.y;
		// The title parent is moved midway between the screen top and mMenuCenterLine, and the
		// tweens run between that spot and its original y.
		title_base_pos.y = (top + mMenuCenterLine) * 0.5f;
		title_base.localPosition = title_base_pos;
		
		Tweener title_base_in = title_base.DOLocalMoveY (title_base_in_y, mDuration * 0.8f).From ().SetEase (mEaseInMode);
		Tweener title_base_out = title_base.DOLocalMoveY (title_base_in_y, mDuration * 0.8f).SetEase (mEaseOutMode);

		// Pausing the sequences and turning off auto-kill lets Restart replay them on every entry
		// and exit.
		mSlideInSequence = DOTween.Sequence ().Insert (0, menu_top_in).Insert (0, menu_bottom_in).Insert (0.1f, title_base_in).SetAutoKill (false).Pause ();
		mSlideOutSequence = DOTween.Sequence ().Insert (0.1f, menu_top_out).Insert (0.1f, menu_bottom_out).Insert (0, title_base_out).SetAutoKill (false).Pause ();

		Vector3 button_an_pos = mButtonAnchor.localPosition;
		button_an_pos.y = (mMenuCenterLine + bottom) * 0.5f;
		mButtonAnchor.localPosition = button_an_pos;

		// Buttons start and end 100 units below the bottom edge of the screen.
		float off_bottom = bottom - 100;

		int cnt = mButtonAnchor.childCount;
		for (int i = 0; i < cnt; ++i)
		{
			Transform t = mButtonAnchor.GetChild(i);
			Tweener in_T = t.DOMoveY(off_bottom, mDuration * 0.6f).From().SetEase(mEaseInMode);
			Tweener out_T = t.DOMoveY(off_bottom, mDuration * 0.6f).SetEase(mEaseOutMode);

			// With three buttons the slide-in starts at 0.2, 0.3 and 0.4 s and the slide-out at
			// 0.2, 0.1 and 0 s, so the last button leaves first.
			mSlideInSequence.Insert(0.2f + i * 0.1f, in_T);
			mSlideOutSequence.Insert(((cnt - i) - 1) * 0.1f, out_T);
		}

		// The title bobs 10 local units on a 2 s yoyo loop, played and paused along with the
		// state.
		mTitleFloatTweener = title_t.DOLocalMoveY (10f, 2).SetLoops (-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

		Tweener credits_in = mCredits.DOLocalMoveY (-100, mDuration * 0.6f).SetEase(mEaseInMode).From (true);
		Tweener credits_out = mCredits.DOLocalMoveY (-100, mDuration * 0.6f).SetRelative ().SetEase(mEaseOutMode);

		mSlideInSequence.Insert (0.3f, credits_in);
		mSlideOutSequence.Insert (0, credits_out);

		float credits_delay = 0f;
		mCreditsSequence = DOTween.Sequence ().SetLoops (-1).SetAutoKill (false).Pause();
		int max_cred = mCredits.childCount;
		for (int i = 0; i < max_cred; ++i) {
			Transform t = mCredits.GetChild (i);
			// Each credit slides in from 600 to the right, stays 2 s, then leaves 600 to the left.
			// With three credits the entries fall at 0, 2.25 and 4.5 s, and the whole cycle
			// repeats.
			Tweener in_t = t.DOLocalMoveX (600, 0.25f).SetEase (mEaseInMode).From (true);
			Tweener out_t = t.DOLocalMoveX (-600, 0.25f).SetRelative ().SetEase (mEaseOutMode);

			mCreditsSequence.Insert (credits_delay, in_t);
			mCreditsSequence.Insert (credits_delay + 2f, out_t);

			credits_delay += 2.25f;
		}

		mVersion.text = "Version: " + BundleInfo.Instance.Version;

		// The notice rises 200 units from below; sliding out drops it back and then deactivates
		// it.
		mExitNoticeSlideInTweener = mExitNotice.DOLocalMoveY(-200, mDuration * 0.5f).SetEase(mEaseInMode).From(true).Pause().SetAutoKill(false);
		mExitNoticeSlideOutTweener = mExitNotice.DOLocalMoveY(-200, mDuration * 0.5f).SetEase(mEaseOutMode).SetRelative().Pause().SetAutoKill(false).OnComplete(() => {
			mExitNotice.gameObject.SetActive(false);
		});
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			GlobalStats.instance.save();
		}
	}

	public override IEnumerator OnEnter()
	{
		// The interstitial shows only on the first entry of a session that is not the player's
		// first, and the coroutine waits for it.
		if (mStartup && !GlobalStats.instance.firstSession) {
			Debug.Log ("Startup!");
			yield return StartCoroutine(ChartboostHandler.instance.showIntersitial(ChartboostSDK.CBLocation.Startup));
			mStartup = false;
		}

		TimeManipulator.paused = false;
		mCredits.gameObject.SetActive (true);
		mMenuRoot.SetActive (true);
		mTitleFloatTweener.Play ();
		mSlideInSequence.Restart (true);
		while (mSlideInSequence.IsPlaying ()) {
			yield return null;
		}
		// The credits cycle starts only once the slide-in has finished.
		mCreditsSequence.Play ();
	}

	public override IEnumerator OnUpdate()
	{
		// The first Escape shows the notice and opens a 1 s real-time window, a second Escape
		// inside it saves and quits, and if the window runs out the notice slides away and the
		// window closes.
		if (Time.realtimeSinceStartup >= mExitGameThreshold) {
			mExitNoticeSlideOutTweener.Restart(true);
			mExitGameThreshold = float.PositiveInfinity;
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			if(mExitGameThreshold == float.PositiveInfinity) {
				mExitGameThreshold = Time.realtimeSinceStartup + 1f;
				mExitNotice.gameObject.SetActive (true);
				mExitNoticeSlideOutTweener.Pause ();
				mExitNoticeSlideInTweener.Restart (true);
			} else {
				GlobalStats.instance.save ();
				Application.Quit ();
				Debug.Log ("QUIT!");
			}
		}

		yield break;
	}

	public override IEnumerator OnExit()
	{
		mSlideOutSequence.Restart (true);
		while (mSlideOutSequence.IsPlaying()) {
			yield return null;
		}
		mCredits.gameObject.SetActive (false);
		mMenuRoot.SetActive (false);
		mTitleFloatTweener.Pause ();
		mCreditsSequence.Pause ();
	}

	/// <summary>
	/// Shows mMenuCenterLine in the editor as a line from x -300 to 300.
	/// </summary>
	void OnDrawGizmos()
	{
		Vector3 line_start = Vector3.zero;
		Vector3 line_end = Vector3.zero;
		line_start.y = line_end.y = mMenuCenterLine;
		line_start.x = -300;
		line_end.x = 300;
		Gizmos.DrawLine (line_start, line_end);
	}
}
