/*
 * Shows the Unity Ads "video" placement unless ads were removed; the callback is registered only
 * when no ad is already showing and the placement is ready.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public static class UnityAds {

    public static void ShowAd(Action<ShowResult> resultCallback)
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            return;
        }

        if ((Advertisement.isShowing == false) 
            && (Advertisement.IsReady("video")))
        {
            var options = new ShowOptions();
            options.resultCallback += resultCallback;
            Advertisement.Show("video", options);
        }
	}
}
