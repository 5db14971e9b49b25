// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): the rest of the
// plug-in whose enums and Common/ interfaces are in src. An ad is loaded when asked; showing it
// raises opening, then, once the video has played, rewarded and closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Ads: initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        readonly string id;
        public BannerView(string id, AdSize size, AdPosition position) { this.id = id; }
        public void LoadAd(AdRequest request) { Debug.Log("Ads: banner loaded " + id); OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() { Debug.Log("Ads: banner shown"); OnAdOpening?.Invoke(this, EventArgs.Empty); }
        public void Destroy() => Debug.Log("Ads: banner removed");
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        readonly string id;
        bool loaded;
        public InterstitialAd(string id) { this.id = id; }
        public void LoadAd(AdRequest request) { loaded = true; Debug.Log("Ads: interstitial loaded " + id); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            Debug.Log("Ads: interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Opening and closing fire together at once, where the real ad closes only when the
            // user dismisses it.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        // How long the video plays, in device seconds.
        public const float VideoSeconds = 3;
        static RewardBasedVideoAd instance;
        static RewardBasedVideoAd() { PlayerLoop.Unloaded += () => instance = null; }
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Handlers are dropped, so a failed load is never reported.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Debug.Log("Ads: rewarded video loaded " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("Ads: rewarded video playing");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Reward and close always follow after VideoSeconds, with no way to close the video
            // early and lose the reward.
            PlayerLoop.After(VideoSeconds, () =>
            {
                Debug.Log("Ads: rewarded video watched");
                OnAdRewarded?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
