/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video behind one object. It loads
 * each ad up front and reloads interstitials and rewarded videos after they close. The
 * four-argument constructor connects SDK events either to the RewardedVideoEventsContainer
 * callbacks or to the opening actions it is given, and the shorter overloads choose whether the
 * banner and interstitial are set up at all. TryShowRewVideo pauses game time and audio, and the
 * rewarded video's close handler restores them, so the two share defaultTimeScale.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobController
{
	/// <summary>
	/// Sets up the rewarded video only; the banner and interstitial are never created by this
	/// overload.
	/// </summary>
	public AdMobController(RewardedVideoEventsContainer events)
	:
		this(events, () => {}, () => {}, true)
	{}

	public AdMobController(RewardedVideoEventsContainer events, Action onInterstitialOpening, Action onBannerOpening)
	:
		this(events, onInterstitialOpening, onBannerOpening, false)
	{}

	private readonly string appId = "YOUR_ADMOB_APP_ID";

	private BannerView bannerView;
	private bool bannerDisabled;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Holds a one-shot callback for the next reward: the OnAdRewarded handler runs it and then
	/// resets it to a no-op, so each stored callback fires at most once.
	/// </summary>
	private Action onVideoAdRewarded_inner = () => {};
	public AdMobController(RewardedVideoEventsContainer events, Action onInterstitialOpening, Action onBannerOpening, bool initOnlyRewVideo)
	{
		MobileAds.Initialize(appId);
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		if (!initOnlyRewVideo)
		{
			RequestBottomBanner();
			RequestInterstitial();
		}
		RequestRewardBasedVideo();
		rewardBasedVideo.OnAdLoaded += (sender, args) => 	
		events.AdLoaded();
		rewardBasedVideo.OnAdFailedToLoad += (sender, args) => 
		events.AdFailedToLoad();
		rewardBasedVideo.OnAdRewarded += (sender, args) => 	
		{
			events.AdRewarded();
			onVideoAdRewarded_inner();
			onVideoAdRewarded_inner = () => {};
		};
		rewardBasedVideo.OnAdOpening += (sender, args) => events.AdOpening();

		rewardBasedVideo.OnAdClosed += (sender, args) => 
		{
			// Restores the time scale saved by TryShowRewVideo, then requests the next video so
			// one is loaded for the following show.
			Time.timeScale = defaultTimeScale;
			MainAudioListener.Instance.ActivateAudio();
			RequestRewardBasedVideo();
		};

		if (!initOnlyRewVideo)
		{
			interstitial.OnAdOpening += (sender, args) => 
			{
				onInterstitialOpening();
			};	

			interstitial.OnAdClosed += (sender, args) => 
			{
				// Reloading on close keeps an interstitial ready for the next TryShowInterstitial
				// call.
				RequestInterstitial();
			};

			bannerView.OnAdOpening += (sender, args) => 
			{
				// bannerDisabled is set by DeleteBanner, and checking it here stops a late open or
				// load from counting a banner view.
				if (!bannerDisabled)
				{	
					onBannerOpening();
				}
			};

			bannerView.OnAdLoaded += (sender, a) => 
			{
				if (!bannerDisabled)
				{
					onBannerOpening();	
					// The banner is shown only after it has loaded, and each load also counts as a
					// banner view through onBannerOpening.
					bannerView.Show();
				}
			};
		}
	}


	private void ConfigurateRewardedVideo()
	{}
	
	public void RequestBottomBanner()
	{
		string bannerId = "YOUR_BANNER_AD_UNIT_ID";
		// The banner view is created once and reused; later calls only load a new ad into it.
		if (bannerView == null)
		{
			bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
		}
		AdRequest bannerRequest = new AdRequest.Builder().Build();
		bannerView.LoadAd(bannerRequest);
	}

	public void RequestInterstitial()
	{
		string intersId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		if (interstitial == null)
		{


			interstitial = new InterstitialAd(intersId);
		}
		AdRequest intersrequest = new AdRequest.Builder().Build();
		interstitial.LoadAd(intersrequest);
	}

	public void RequestRewardBasedVideo()
	{
		string rewardVideoId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
		AdRequest rewardVideRequest = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(rewardVideRequest, rewardVideoId);
	}

	public bool TryShowInterstitial()
	{
		// When nothing is loaded, a new load is started and false is returned so the caller can
		// try again later.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			return true;
		}
		else
		{
			RequestInterstitial();
			return false;
		}
	}

	float defaultTimeScale;
	float defaultVolume;

	public void TryShowRewVideo(Action onAdRewarded)
	{
		// The callback is stored even when no video is loaded, so it stays pending until the next
		// reward fires or the next call replaces it.
		onVideoAdRewarded_inner = onAdRewarded;
		if (rewardBasedVideo.IsLoaded())
		{
			// Saved here and restored in the OnAdClosed handler; game time stays frozen at 0 while
			// the video plays.
			defaultTimeScale = Time.timeScale;
			Time.timeScale = 0;
			MainAudioListener.Instance.DeactivateAudio();
			rewardBasedVideo.Show();
		}
	}

	public void DeleteBanner()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		// The flag outlives the banner and silences its event handlers for the rest of this
		// object's life.
		bannerDisabled = true;
	}
}
