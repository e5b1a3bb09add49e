/*
 * Wraps Google Mobile Ads: a bottom smart banner and one reused interstitial, both created in
 * Awake. A PlayerPrefs value "RemoveAds" equal to 1 blocks both show methods. The interstitial is
 * requested up front, again after each close, and again whenever a show finds nothing loaded.
 */
using System.Collections;
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GMAds : MonoBehaviour {

	[SerializeField]
	string androidBannerAdUnitId = string.Empty;
 
	[SerializeField]
	string androidInterstitialAdUnitId = string.Empty;
 
	BannerView bannerView;
	InterstitialAd interstitialAd;
 	
	public void Awake () {
		bannerView = new BannerView(androidBannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
 
		interstitialAd = new InterstitialAd(androidInterstitialAdUnitId);
		interstitialAd.OnAdClosed += new EventHandler<EventArgs>(HandleOnInterstitialAdClosed);
		
		requestInterstitialAd ();
	}
 	
	public void showBannerAd () {
		if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1) {
			return;
		}
	
		requestBannerAd ();
		// The banner is reloaded on every show, not just the first.
		bannerView.Show();
	}

	public void hideBannerAd () {
		// Hiding ignores the RemoveAds value, so it can always be called.
		bannerView.Hide();
	}
	
	public void showInterstitialAd (float startDelay) {
		if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1) {
			return;
		}
	
		StartCoroutine (_showInterstitialAd (startDelay));
	}
	
	IEnumerator _showInterstitialAd (float startDelay) {
		yield return new WaitForSeconds(startDelay);
		
		// If no ad has finished loading by then, nothing is shown and the request is made again.
		if (interstitialAd.IsLoaded()) {
			interstitialAd.Show();
		}
		else {
			requestInterstitialAd ();
		}
	}
	
	void requestBannerAd () {
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}
	
	void requestInterstitialAd () {
		interstitialAd.LoadAd(new AdRequest.Builder().Build());
	}
	
	void HandleOnInterstitialAdClosed (object sender, EventArgs args) {
		requestInterstitialAd ();
	}
}
