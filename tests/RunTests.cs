/*
 * Plays runs in challenge and practice mode through SceneTest commands, where "hit" ends a run and
 * waits advance time. Results are read from the play and result texts, the player's scale,
 * PlayerPrefs and the Play Games achievement and score tables. Shared helpers join the result
 * texts, read the scale and turn a phase name into its achievement ID, and the ad tests count
 * banner, interstitial and video showings across runs.
 */
using System.Linq;
using DotDodge;
using Example;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RunTests : SceneTest
{
    static string Result => Text("Game Over Text") + " / " + Text("Killed By Text");

    static float PlayerScale => Find("Player").transform.localScale.x;

    /// <summary>
    /// An achievement counts only at progress 100; the name is upper-cased with spaces turned to
    /// underscores, so "Rain" gives ACHIEVEMENT_RAIN_ID.
    /// </summary>
    static bool Achieved(string phase) =>
        PlayGamesPlatform.Instance.achievements.TryGetValue("ACHIEVEMENT_" + phase.ToUpperInvariant().Replace(' ', '_') + "_ID", out double p) && p == 100;

    [Fact]
    public void ChallengeShufflesFourPhasesThenClearsInTheFinalPhase()
    {
        Launch();
        Run("startButton", "challengeModeButton", "buffSelectionNoButton");
        Assert.True(FadedIn("Play UI"));
        // Without the buff the player keeps scale 1; buffed runs below start at 0.7.
        Assert.Equal(1f, PlayerScale);
        var phases = new[] { Text("Phase Name Text") }.ToList();
        Assert.Equal("PHASE 1", Text("Phase Number Text"));
        Host.Wait(3);
        Assert.Equal("3", Text("Survival Time Text"));
        // The 3 plus 7.1 seconds pass the 10 second mark, so phase 2 has begun and the first
        // phase's achievement is complete.
        Host.Wait(7.1f);
        Assert.Equal("PHASE 2", Text("Phase Number Text"));
        Assert.True(Achieved(phases[0]));
        for (int phase = 3; phase <= 4; phase++)
        {
            phases.Add(Text("Phase Name Text"));
            Host.Wait(10);
            Assert.Equal("PHASE " + phase, Text("Phase Number Text"));
        }
        phases.Add(Text("Phase Name Text"));
        Host.Wait(10);
        // The list holds the names of phases 1 to 4, which must be four different play phases;
        // after about 40 seconds the run is in the Infinite final phase.
        Assert.Equal(4, phases.Distinct().Intersect(Scenes.PlayPhases).Count());
        Assert.Equal("FINAL PHASE Infinite", Text("Phase Number Text") + " " + Text("Phase Name Text"));
        Assert.True(Find("Infinite").activeSelf);

        // A hit in the final phase ends the game as cleared, earns the Infinite achievement and
        // sends the saved survival time to the leaderboard.
        Run("hit");
        Assert.Equal("GAME CLEAR / Perfect!", Result);
        Assert.True(PlayGamesPlatform.Instance.achievements.ContainsKey("ACHIEVEMENT_INFINITE_ID"));
        Assert.Equal(PlayerPrefs.GetInt("SurvivalTime"), PlayGamesPlatform.Instance.scores[GPGSIDs.leaderboard_ranking]);
        Assert.True(BannerClient.current.shown);
    }

    [Fact]
    public void ChallengeHitNamesThePhaseAndOnlyABetterTimeIsSaved()
    {
        Launch();
        Run("startButton", "challengeModeButton", "buffSelectionNoButton", "wait 2", "hit");
        string phase = Text("Phase Name Text");
        Assert.Equal("GAME OVER / killed by " + phase, Result);
        // The result shows seconds to four decimals, and the stored value is that figure times
        // 10000: 2.0167 is saved as 20167.
        Assert.Equal("2.0167", Text("Result Survival Time Text"));
        Assert.Equal(Color.yellow, Find("Result Survival Time Text").GetComponent<Text>().color);
        Assert.Equal(20167, PlayerPrefs.GetInt("SurvivalTime"));
        Assert.Equal(20167, PlayGamesPlatform.Instance.scores[GPGSIDs.leaderboard_ranking]);
        Assert.False(Achieved(phase));

        // The shorter second run, 1.0167, is shown in white and leaves the saved best at 20167,
        // yet it is the score last sent to the leaderboard.
        Run("restartButton", "challengeModeButton", "buffSelectionNoButton", "wait 1", "hit");
        Assert.Equal("1.0167", Text("Result Survival Time Text"));
        Assert.Equal(Color.white, Find("Result Survival Time Text").GetComponent<Text>().color);
        Assert.Equal(20167, PlayerPrefs.GetInt("SurvivalTime"));
        Assert.Equal(10167, PlayGamesPlatform.Instance.scores[GPGSIDs.leaderboard_ranking]);
    }

    [Fact]
    public void PracticePhaseSurvivedIsClearedWithItsAchievement()
    {
        Launch();
        Run("startButton", "practiceModeButton", "phaseSelectButton Rain", "buffSelectionNoButton");
        Assert.Equal("PRACTICE MODE Rain", Text("Phase Number Text") + " " + Text("Phase Name Text"));
        Assert.True(Find("Rain").activeSelf);
        Host.Wait(10);
        Assert.Equal("PHASE CLEAR / Nice!", Result);
        Assert.True(Achieved("Rain"));
        // Practice runs save no survival time and send no score.
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalTime"));
        Assert.Empty(PlayGamesPlatform.Instance.scores);
    }

    [Fact]
    public void PracticeHitIsGameOverButClearInTheFinalPhase()
    {
        Launch();
        Run("startButton", "practiceModeButton", "phaseSelectButton Rain", "buffSelectionNoButton", "hit");
        Assert.Equal("GAME OVER / killed by Rain", Result);
        // After a hit, letting the phase's 10 seconds pass changes neither the result nor the
        // achievement.
        Host.Wait(10);
        Assert.False(Achieved("Rain"));
        Assert.Equal("GAME OVER / killed by Rain", Result);

        Run("restartButton", "practiceModeButton", "phaseSelectButton Infinite", "buffSelectionNoButton", "wait 1");
        Assert.True(Find("Infinite").activeSelf);
        Assert.False(Find("Rain").activeSelf);
        // A hit in the Infinite phase counts as a clear, even in practice.
        Run("hit");
        Assert.Equal("PHASE CLEAR / Nice!", Result);
        Assert.Equal(0, PlayerPrefs.GetInt("SurvivalTime"));
    }

    [Fact]
    public void BuffYesPlaysTheVideoThenStartsBuffed()
    {
        Launch();
        int videos = Advertisement.shownCount;
        Run("startButton", "challengeModeButton");
        Assert.True(FadedIn("Buff Selection UI"));
        Run("buffSelectionYesButton");
        // Choosing Yes shows exactly one video before the run starts with the player scaled to
        // 0.7.
        Assert.Equal(videos + 1, Advertisement.shownCount);
        Assert.True(FadedIn("Play UI"));
        Assert.Equal(0.7f, PlayerScale);
        Assert.True(GameManager.Instance.GameStarted);
    }

    [Fact]
    public void ResultButtonsGoToModeSelectOrTitle()
    {
        Launch();
        Run("startButton", "challengeModeButton", "buffSelectionNoButton", "hit");
        string phase = Text("Phase Name Text");
        Run("restartButton");
        Assert.True(FadedIn("Mode Select UI"));
        Assert.False(FadedIn("Result UI"));
        // Returning to mode select plays the dot fade-out; the last phase object is still active
        // right after the restart and inactive 0.5 second later.
        Assert.Equal("Base Layer.DotFadeOutImage", Find("Dot Fade Out Image").GetComponent<Animator>().stateName);
        Assert.True(Find(phase).activeSelf);
        Host.Wait(0.5f);
        Assert.False(Find(phase).activeSelf);

        Run("challengeModeButton", "buffSelectionNoButton", "hit", "titleButton");
        Assert.True(FadedIn("Title UI"));
        Assert.False(FadedIn("Result UI"));
        Assert.Single(new[] { "Title Dot 1", "Title Dot 2", "Title Dot 3" }, d => Find(d).activeSelf);
        Assert.Equal("Title BGM", Find("Sound Manager").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void BannerHidesDuringRunsAndAnInterstitialFollowsEveryThirdRun()
    {
        Launch();
        InterstitialAd interstitial = InterstitialAd.current;
        for (int run = 1; run <= 6; run++)
        {
            Run(run == 1 ? "startButton" : "restartButton", "challengeModeButton", "buffSelectionNoButton");
            Assert.False(BannerClient.current.shown);
            Run("hit", "wait 3.9");
            Assert.True(BannerClient.current.shown);
            // Before the extra 0.1 second the count is (run-1)/3 and after it run/3, so on runs 3
            // and 6 an interstitial appears between 3.9 and 4.0 seconds after the hit: run 3 goes
            // from 0 to 1, run 5 stays at 1.
            Assert.Equal((run - 1) / 3, interstitial.shownCount);
            Host.Wait(0.1f);
            Assert.Equal(run / 3, interstitial.shownCount);
        }
        // After its second showing the interstitial is loaded again.
        Assert.True(interstitial.IsLoaded());
    }

    [Fact]
    public void RemoveAdsSkipsTheBuffChoiceAndEveryAd()
    {
        Launch();
        // Setting the flag after launch is enough for the next run to skip the buff choice and
        // start at the buffed scale 0.7.
        PlayerPrefs.SetInt("RemoveAds", 1);
        int videos = Advertisement.shownCount;
        Run("startButton", "challengeModeButton");
        Assert.False(FadedIn("Buff Selection UI"));
        Assert.True(FadedIn("Play UI"));
        Assert.Equal(0.7f, PlayerScale);
        Run("hit", "restartButton", "wait 1", "practiceModeButton", "phaseSelectButton Rain");
        Assert.False(FadedIn("Buff Selection UI"));
        Assert.Equal("PRACTICE MODE Rain", Text("Phase Number Text") + " " + Text("Phase Name Text"));
        // Across three runs and a 5 second wait, no banner, interstitial or video is shown.
        Run("hit", "restartButton", "challengeModeButton", "hit", "wait 5");
        Assert.False(BannerClient.current.shown);
        Assert.Equal(0, InterstitialAd.current.shownCount);
        Assert.Equal(videos, Advertisement.shownCount);
    }
}
