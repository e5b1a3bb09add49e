using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform bridge for one banner. CreateBannerView must come first, because LoadAd, show, hide
    /// and destroy all act on the view it creates.
    /// </summary>
    internal interface IBannerClient
    {

        /// <summary>
        /// Raised when ad content has loaded, as the counterpart of OnAdFailedToLoad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Called when an ad request failed.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when an ad is clicked.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Called when the ad is closed.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Called when the ad click caused the user to leave the application.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates an AdView with a particular size.
        /// </summary>
        /// <param name="adUnitId">A valid ad unit ID.</param>
        /// <param name="adSize">The size for the AdView.</param>
        /// <param name="position">The banner position for the AdView.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads ad content.
        /// </summary>
        /// <param name="request">The ad request containing the targeting information.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destories the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
