/*
 * Creates the ad controller at start and gives the game one place to request interstitials and
 * rewarded videos. Each ad view is counted in player prefs and reported to analytics.
 * RewardedVideoEventsContainer only carries four callbacks from here into AdMobController's
 * rewarded-video event handlers.
 */
using System;
using UnityEngine;

public class RewardedVideoEventsContainer
{
	public RewardedVideoEventsContainer(Action OnAdLoaded, Action OnAdFailedToLoad, Action OnAdRewarded, Action OnAdOpening)
	{
		AdLoaded = OnAdLoaded;
		AdFailedToLoad = OnAdFailedToLoad;
		AdRewarded = OnAdRewarded;
		AdOpening = OnAdOpening;
	}

	public Action AdLoaded { get; private set; }
	public Action AdFailedToLoad { get; private set; }
	public Action AdRewarded { get; private set; }
	public Action AdOpening { get; private set; }
}

public class AdsController : MonoBehaviour 
{
	public static AdsController Instance { get; private set; }
	private int attemptsToShowInterstitial;

	private void Awake()
	{
		// Only one instance may exist; a second one in the scene throws from Awake.
		if (Instance != null)
		{
			throw new System.Exception();
		}
		Instance = this;
	}

	private AdMobController adMobController;
	public System.Action OnRewVideoOpening =
		() => {};

	private bool adsDisabled;

	public void DisableAds()
	{
		adsDisabled = true;
		adMobController.DeleteBanner();
	}

	// Use this for initialization
	void Start () 
	{
		adsDisabled = true;
		RewardedVideoEventsContainer events = new RewardedVideoEventsContainer(
			() => {}, 
			() => adMobController.RequestRewardBasedVideo(),
			() => {}, 
			() =>  {
				OnRewVideoOpening();
				// The stored count is incremented before analytics reads it, so OnAdView sees the
				// new total.
				MyPlayerPrefs.SetAdViews(AdType.Rewarded, MyPlayerPrefs.GetAdViews(AdType.Rewarded) + 1);
				AnalyticsController.Instance.OnAdView(AdType.Rewarded);
			}
		);
		if (adsDisabled)
		{
			adMobController = new AdMobController(events);
		}
		else
		{
			adMobController = new AdMobController(
				events, 
				() => 
				{
					MyPlayerPrefs.SetAdViews(AdType.Interstitial, MyPlayerPrefs.GetAdViews(AdType.Interstitial) + 1);
					AnalyticsController.Instance.OnAdView(AdType.Interstitial);
				}, 
				() => {
					MyPlayerPrefs.SetAdViews(AdType.Banner, MyPlayerPrefs.GetAdViews(AdType.Banner) + 1);
					AnalyticsController.Instance.OnAdView(AdType.Banner);
				}
			);		
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void TryShowInterstitial()
	{
		if (adsDisabled)
		{
			return;
		}
		attemptsToShowInterstitial++;
		// Only every second call tries to show an ad. Example: call 1 sets the counter to 1 and
		// does nothing; call 2 sets it to 2 and tries; if nothing was loaded the counter drops
		// back to 1, so call 3 tries again.
		if (attemptsToShowInterstitial % 2 == 0)
		{
			var showed = adMobController.TryShowInterstitial();
			if (!showed)
			{
				attemptsToShowInterstitial--;
			}
		}
	}

	public void TryShowRewardedVideo(Action OnAdRewarded)
	{
		// Not gated by adsDisabled, so rewarded videos stay available after ads are disabled.
		adMobController.TryShowRewVideo(OnAdRewarded);
	}
}
