/*
 * Drives the title, pause, sound, Play Games, store-link, exit and purchase controls by command
 * name through SceneTest, then checks panels by their FadeIn flag, the Sound Manager's audio state
 * and PlayerPrefs. The purchase tests fill the static UnityPurchasing.receipts table, which every
 * later launch would otherwise see.
 */
using GoogleMobileAds.Common;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Current state name of the Sound Manager's animator, which shows whether the music is being
    /// turned down or up.
    /// </summary>
    static string Music => Find("Sound Manager").GetComponent<Animator>().stateName;

    [Fact]
    public void PauseFreezesTheRunUntilResumed()
    {
        Launch();
        Run("startButton", "practiceModeButton", "phaseSelectButton Rain", "buffSelectionNoButton", "wait 2", "pauseButton");
        Assert.True(FadedIn("Pause UI"));
        Assert.Equal("AudioSourceVolumeDown", Music);
        // Twenty seconds in pause leave the survival time at 2, so the run clock is frozen while
        // the Play UI stays faded in behind the pause panel.
        Run("wait 20");
        Assert.Equal("2", Text("Survival Time Text"));
        Assert.True(FadedIn("Play UI"));
        Run("resumeButton");
        Assert.False(FadedIn("Pause UI"));
        Assert.Equal("AudioSourceVolumeUp", Music);
        // Two seconds before the pause plus 7.9 after it show 9; the next 0.1 second reaches 10,
        // where the Rain practice phase ends as cleared.
        Run("wait 7.9");
        Assert.Equal("9", Text("Survival Time Text"));
        Assert.True(FadedIn("Play UI"));
        Run("wait 0.1");
        Assert.Equal("PHASE CLEAR", Text("Game Over Text"));
    }

    [Fact]
    public void GoingToTheBackgroundPausesOnlyARun()
    {
        Launch();
        // On the title screen, going to the background neither pauses nor stops time; only during
        // a run does it open the pause panel and set timeScale to 0.
        Run("background", "foreground");
        Assert.False(FadedIn("Pause UI"));
        Assert.Equal(1, Time.timeScale);
        Run("startButton", "challengeModeButton", "buffSelectionNoButton", "background", "foreground");
        Assert.True(FadedIn("Pause UI"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void SoundButtonTogglesMuteOnBothButtons()
    {
        Launch();
        Run("soundButton");
        Assert.True(Find("Sound Manager").GetComponent<AudioSource>().mute);
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.All(new[] { "Title Sound Button", "Result Sound Button" }, b => Assert.Equal("Sound Off", Find(b).GetComponent<Image>().sprite.name));
        Run("soundButton");
        Assert.False(Find("Sound Manager").GetComponent<AudioSource>().mute);
        Assert.All(new[] { "Title Sound Button", "Result Sound Button" }, b => Assert.Equal("Sound On", Find(b).GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void PlayGamesScreensAreShown()
    {
        Launch();
        Run("leaderboardButton");
        Assert.Equal("leaderboard LEADERBOARD_RANKING_ID", PlayGamesPlatform.Instance.shownScreen);
        Run("achievementButton");
        Assert.Equal("achievements", PlayGamesPlatform.Instance.shownScreen);
    }

    [Fact]
    public void StoreButtonsOpenTheirPagesAndTheSelfAdHides()
    {
        const string storePage = "https://play.google.com/store/apps/details?id=";
        Launch();
        Run("evaluationButton");
        string rating = Application.openedURL;
        Assert.StartsWith(storePage, rating);
        Assert.True(Find("Self Ad").activeSelf);
        Run("selfAdButton");
        Assert.StartsWith(storePage, Application.openedURL);
        // The rating and self-ad buttons open different store pages, and only the self ad hides
        // afterwards.
        Assert.NotEqual(rating, Application.openedURL);
        Assert.False(Find("Self Ad").activeSelf);
    }

    [Fact]
    public void ExitTakesASecondPressWhileTheNoticeShows()
    {
        Launch();
        // One back press and one exit press followed by a 3 second wait do not quit; the next exit
        // press does.
        Run("back", "exitButton", "wait 3");
        Assert.False(Application.quitRequested);
        Run("exitButton");
        Assert.True(Application.quitRequested);

        // On Android the back key alone quits, on its second press.
        Launch(android: true);
        Run("back");
        Assert.False(Application.quitRequested);
        Run("back");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void StoreStartWithoutReceiptResetsRemoveAdsAndShowsTheButton()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.Save();
        // At 61/60 of a second the Remove Ads button is still hidden; 0.1 second later, with no
        // receipt present, the saved RemoveAds flag has been reset to 0 and the button shows.
        Launch(fresh: false, seconds: 61 / 60f);
        Assert.False(Find("Remove Ads Button").activeSelf);
        Run("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", -1));
        Assert.True(Find("Remove Ads Button").activeSelf);
    }

    [Fact]
    public void BuyingIsAnsweredUnpaidAndAReceiptIsRefused()
    {
        Launch();
        // A purchase attempt leaves the flag at 0 and keeps both the button and the banner.
        Run("BuyRemoveAds");
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", -1));
        Assert.True(Find("Remove Ads Button").activeSelf);
        Assert.True(BannerClient.current.shown);

        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.Save();
        UnityPurchasing.receipts["removeads"] = "{\"Store\":\"GooglePlay\",\"Payload\":\"\"}";
        // The finally block empties the static receipt table even if the launch throws, so no
        // later test starts with a receipt.
        try
        {
            Launch(fresh: false);
        }
        finally
        {
            UnityPurchasing.receipts.Clear();
        }
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(Find("Remove Ads Button").activeSelf);
    }
}
