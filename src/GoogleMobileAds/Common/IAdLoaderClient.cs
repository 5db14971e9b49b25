/*
 * Defines a platform ad loader: LoadAd takes an AdRequest, and results arrive only through the two
 * events. Attach handlers before calling LoadAd to receive its result. Failures carry
 * AdFailedToLoadEventArgs, and loaded custom-template native ads carry CustomNativeEventArgs.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the interface for a client to be used to build AdLoader objects.
    /// </summary>
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Starts the ad loader client with the given request.
        /// When the client stops loading ads, either due to
        /// failure or user interaction, the event OnAdFailedToLoad 
        /// will be fired.
        /// When loading succeeds, OnCustomNativeTemplateAdLoaded
        /// will be fired. 
        /// </summary>
        /// <param name="request"> The settings to be used when 
        /// the ad loader client requests an ad.</param>
        void LoadAd(AdRequest request);
    }
}
