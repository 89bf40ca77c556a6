/*
 * Plays a finger animation tracing the next symbol's stroke after the player stays idle for
 * mIdleThreshold seconds, but only while there is no hero or the hero's BehaviorMove is off.
 * Starting a swipe hides the finger and cancels the wait, and ending one starts the wait again.
 * The game-start event unhooks both handlers and stops the tutorial. The coroutine is started and
 * stopped by name so that stopTutorial can cancel whichever run is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SwipeTutorial : MonoBehaviour
{
	public float mIdleThreshold = 3f;
	public Transform mFinger;
	public SwipeInput mSwipeInput;

	void Start()
	{
		GameManager.instance.EvtOnGameStart += () =>
		{
			mSwipeInput.EvtOnSwipeStart -= stopTutorial;
			mSwipeInput.EvtOnSwipeEnd -= startTutorial;
			stopTutorial();
		};
	}

	void OnEnable()
	{
		if (GameManager.instance.mHero && 
			GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled)
			return;

		mSwipeInput.EvtOnSwipeStart += stopTutorial;
		mSwipeInput.EvtOnSwipeEnd += startTutorial;
		startTutorial();
	}

	void OnDisable()
	{
		mSwipeInput.EvtOnSwipeStart -= stopTutorial;
		mSwipeInput.EvtOnSwipeEnd -= startTutorial;
	}

	void startTutorial()
	{
		mFinger.gameObject.SetActive(false);
		StartCoroutine("doTutorial");
	}

	void stopTutorial()
	{
		mFinger.gameObject.SetActive(false);
		StopCoroutine("doTutorial");
	}

	IEnumerator doTutorial()
	{
		yield return new WaitForSeconds(mIdleThreshold);

		tk2dSprite fingerSprite = mFinger.GetComponent<tk2dSprite>();
		int fingerUp = fingerSprite.GetSpriteIdByName("FingerUp");
		int fingerDown = fingerSprite.GetSpriteIdByName("FingerDown");

		// Needs at least one symbol to be present, because getNextSymbol returns null when the
		// list is empty.
		List<Point> sequence = SymbolManager.instance.getNextSymbol()._Sequence;
		Vector3 firstPoint = mSwipeInput.getGridDot(sequence[0]);
		mFinger.localPosition = firstPoint;
		mFinger.gameObject.SetActive(true);
		fingerSprite.SetSprite(fingerUp);

		int sequenceCount = sequence.Count;
		Vector3[] wayPoints = new Vector3[sequenceCount];
		for (int i = 0; i < sequenceCount; ++i)
		{
			wayPoints[i] = mSwipeInput.getGridDot(sequence[i]);
		}

		// Repeats until stopped: press, trace the path at 0.25 seconds per point, release, then
		// glide back to the first point in half a second.
		while (true)
		{
			yield return new WaitForSeconds(0.25f);
			fingerSprite.SetSprite(fingerDown);
			yield return new WaitForSeconds(0.1f);
			yield return mFinger.DOLocalPath(wayPoints, sequenceCount * 0.25f).WaitForCompletion();
			yield return new WaitForSeconds(0.1f);
			fingerSprite.SetSprite(fingerUp);
			yield return new WaitForSeconds(0.25f);
			yield return mFinger.DOLocalMove(firstPoint, 0.5f).WaitForCompletion();
		}
	}
}
