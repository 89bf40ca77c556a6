/*
 * Wraps Chartboost interstitials in a coroutine a caller can yield on. Start asks the SDK to cache
 * the Startup ad. showIntersitial ends at once when nothing is cached for the location; otherwise
 * it shows the ad and waits frame by frame until a dismiss, close or load-failure event clears
 * mShowing.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class ChartboostHandler : MonoBehaviour
{
	public static ChartboostHandler instance { get; private set; }

	bool mShowing;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Chartboost.didDismissInterstitial += onInterstitialDone;
		Chartboost.didCloseInterstitial += onInterstitialDone;
		Chartboost.didFailToLoadInterstitial += onInterstitialDone;
	}

	void OnDisable()
	{
		Chartboost.didDismissInterstitial -= onInterstitialDone;
		Chartboost.didCloseInterstitial -= onInterstitialDone;
		Chartboost.didFailToLoadInterstitial -= onInterstitialDone;
	}

	void Start()
	{
		Chartboost.cacheInterstitial(CBLocation.Startup);
	}

	void onInterstitialDone(CBLocation location)
	{
		mShowing = false;
	}

	public IEnumerator showIntersitial(CBLocation location)
	{
		if (!Chartboost.hasInterstitial(location))
			yield break;

		mShowing = true;
		Chartboost.showInterstitial(location);
		while (mShowing)
			yield return null;
	}
}
