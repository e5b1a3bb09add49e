using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing. Its outcome arrives only through these two events, so attach
    /// handlers before calling it.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Called when an AdLoader fails to load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when a custom native ad template has been loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad.
        /// </summary>
        /// <param name="request">The ad request containing the targeting information.</param>
        void LoadAd(AdRequest request);
    }
}
