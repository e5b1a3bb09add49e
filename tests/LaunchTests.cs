/*
 * Checks what a launch shows: the splash screen on its own timing, then, through the shared Launch
 * helper, the title screen with its music, banner, sign-in and ads on a first install, and the
 * settings that a second launch keeps when PlayerPrefs are not cleared.
 */
using System.Linq;
using Example;
using GooglePlayGames;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void SplashLoadsGameSceneAfterItsDelay()
    {
        PlayerPrefs.DeleteAll();
        Host.Launch(false);
        Host.Wait(0.9f);
        // The switch to GameScene falls between 0.9 and 1.1 seconds, the span Launch waits by
        // default.
        Assert.Equal("SplashScene", Scenes.loaded);
        Host.Wait(0.2f);
        Assert.Equal("GameScene", Scenes.loaded);
    }

    [Fact]
    public void FirstLaunchShowsTitleAndSecondKeepsSettings()
    {
        Launch();
        Assert.True(FadedIn("Title UI"));
        // Exactly one of the play phases, the Infinite phase and the three title dots may be
        // active on the title screen.
        Assert.Single(Scenes.PlayPhases.Append("Infinite").Concat(new[] { "Title Dot 1", "Title Dot 2", "Title Dot 3" }), d => Find(d).activeSelf);
        AudioSource music = Find("Sound Manager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("Title BGM", music.clip.name);
        Assert.True(BannerClient.current.shown);
        Assert.True(PlayGamesPlatform.Instance.authenticated);
        Assert.True(Find("Self Ad").activeSelf);
        Assert.True(Find("Remove Ads Button").activeSelf);
        Run("soundButton", "stickControllerButton", "stickControllerControlModeButton", "stickControllerOKButton");

        // PlayerPrefs survive this launch, so the sound and stick-controller choices made above
        // must still hold.
        Launch(fresh: false);
        Assert.False(Find("Self Ad").activeSelf);
        Assert.True(Find("Sound Manager").GetComponent<AudioSource>().mute);
        Assert.Equal("Sound Off", Find("Title Sound Button").GetComponent<Image>().sprite.name);
        Assert.Equal(StickController.ControlMode.Drag, Find("Stick Controller").GetComponent<StickController>().getControlMode());
    }
}
