// Stand-in for the Google Mobile Ads plugin: a banner view that hands its calls to the platform
// banner client, and an interstitial that loads at once and is closed as soon as it is shown.
// Each keeps its state where the host can read it and logs what the game asked of it.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        readonly IBannerClient client = new BannerClient();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);

        public void Show() => client.ShowBannerView();

        public void Hide() => client.HideBannerView();
    }

    public class InterstitialAd
    {
        /// <summary>The interstitial made last.</summary>
        public static InterstitialAd current;

        bool loaded;

        public int shownCount;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            current = this;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        /// <summary>The player closes it at once.</summary>
        public void Show()
        {
            loaded = false;
            shownCount++;
            Debug.Log("Ads: interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>The platform side of a banner: created, loaded, shown and hidden.</summary>
    public class BannerClient : IBannerClient
    {
        /// <summary>The banner made last.</summary>
        public static BannerClient current;

        public bool shown;

#pragma warning disable 67
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 67

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            current = this;
            Debug.Log("Ads: banner " + adUnitId + " created at the " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads: banner loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void ShowBannerView()
        {
            shown = true;
            Debug.Log("Ads: banner shown");
        }

        public void HideBannerView()
        {
            shown = false;
            Debug.Log("Ads: banner hidden");
        }

        public void DestroyBannerView()
        {
            shown = false;
        }
    }
}
