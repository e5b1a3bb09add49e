/*
 * Checks the player's controls end to end: each test launches the game, presses named buttons to
 * set stick options and start the Rain practice run, then feeds pointer, cancel and tilt commands
 * to Run and reads positions, scales and alphas back from the scene. Expected distances follow
 * from the 1080 by 1920 screen and a camera half-height of 5 units.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests : SceneTest
{
    /// <summary>
    /// HalfScreenWidth is 5 × 1080 / 1920 = 2.8125 units; Speed, 5/60, is the per-frame step at
    /// full deflection, so 0.2 s, or 12 frames at 60 fps, gives 12 × Speed.
    /// </summary>
    const float HalfScreenWidth = 5 * 1080 / 1920f, Speed = 5 / 60f;

    static Vector2 PlayerAt => Find("Player").transform.position;

    static Scrollbar[] Scrollbars => new[] { "Size", "Transparent", "Brake", "Sensitivity" }.Select(s => Find(s + " Scrollbar").GetComponent<Scrollbar>()).ToArray();

    static void StartPractice(params string[] settings)
    {
        Run(settings);
        Run("startButton", "practiceModeButton", "phaseSelectButton Rain", "buffSelectionNoButton");
    }

    [Fact]
    public void StickMovesThePlayerByItsDeflection()
    {
        Launch();
        StartPractice();
        // 200 px right of centre is about 1.04 units, yet the stick is expected at 0.7, so its
        // travel is capped and the player moves at full deflection.
        Run("press 540 960", "move 740 960");
        Assert.True(Find("Stick").activeSelf && Find("Stick Base").activeSelf);
        Assert.Equal(0.7f, Find("Stick").transform.position.x, 3);
        Run("wait 0.2");
        Assert.Equal(12 * Speed, PlayerAt.x, 3);
        Run("release");
        Assert.False(Find("Stick").activeSelf || Find("Stick Base").activeSelf);
        float x = PlayerAt.x;
        Run("wait 0.2");
        Assert.Equal(x, PlayerAt.x);
    }

    [Fact]
    public void TouchSteersOnAndroidOutsideTheBrakeDeadZone()
    {
        Launch(android: true);
        StartPractice();
        // A 20 px move, about 0.10 units, falls inside the brake dead zone: the stick shows but
        // the player stays put.
        Run("press 540 960", "move 560 960", "wait 0.2");
        Assert.True(Find("Stick").activeSelf);
        Assert.Equal(0, PlayerAt.x);
        Run("move 540 1160", "wait 0.2");
        Assert.Equal(0.7f, Find("Stick").transform.position.y, 3);
        Assert.Equal(12 * Speed, PlayerAt.y, 3);
        Run("release");
        Assert.False(Find("Stick").activeSelf);
    }

    [Fact]
    public void CancelledTouchStopsTheStickAndTheDrag()
    {
        Launch(android: true);
        StartPractice();
        Run("press 540 960", "move 740 960", "cancel");
        Assert.False(Find("Stick").activeSelf);
        float x = PlayerAt.x;
        Run("wait 0.2");
        Assert.Equal(x, PlayerAt.x);

        Launch(android: true);
        StartPractice("stickControllerButton", "stickControllerControlModeButton", "stickControllerOKButton");
        Run("press 540 960", "move 560 960");
        // Moving the pointer straight through Input with no frame between means the frame that
        // reports Canceled also carries a new position, which the drag must not follow.
        Input.SetPointer(new Vector2(580, 960), true);
        Run("cancel");
        x = PlayerAt.x;
        Run("wait 0.2");
        Assert.Equal(x, PlayerAt.x);
    }

    [Fact]
    public void PlayerStaysOnScreenByHalfItsSize()
    {
        Launch();
        StartPractice();
        Run("press 540 960", "move 740 1160", "wait 2");
        // Two seconds reach the corner, where the player is held half its size inside each border:
        // 2.8125 − 0.5 = 2.3125 across and 4.5 up.
        Assert.Equal(HalfScreenWidth - 0.5f, PlayerAt.x, 3);
        Assert.Equal(5 - 0.5f, PlayerAt.y, 3);
    }

    [Fact]
    public void InputOutsideARunMovesNothing()
    {
        Launch();
        Run("press 540 960", "move 740 960", "wait 0.5", "release");
        Assert.Equal(0, PlayerAt.x);
        StartPractice();
        // hit ends the run, so the same gesture afterwards must show no stick.
        Run("hit", "press 540 960", "move 740 960", "wait 0.5");
        Assert.False(Find("Stick").activeSelf);
        Assert.Equal(0, PlayerAt.x);
    }

    [Fact]
    public void DragFollowsThePointerUpToItsMaximumSpeed()
    {
        Launch();
        StartPractice("stickControllerButton", "stickControllerControlModeButton", "stickControllerOKButton");
        Run("press 540 960", "move 560 960", "wait 0.1");
        // 20 / 1080 × 2 × 2.8125 ≈ 0.104 units, which the drag covers fully within 0.1 s.
        float travel = 20 / 1080f * 2 * HalfScreenWidth;
        Assert.Equal(travel, PlayerAt.x, 3);
        Run("move 760 960", "wait 0.1");
        // Another 200 px, about 1.04 units, adds only 3 × Speed ≈ 0.25, the drag's speed cap.
        Assert.Equal(travel + 3 * Speed, PlayerAt.x, 3);
        Assert.False(Find("Stick").activeSelf);
    }

    [Fact]
    public void TiltMovesThePlayerClampedAtHalfAG()
    {
        Launch();
        StartPractice("stickControllerButton", "stickControllerControlModeButton", "stickControllerControlModeButton", "stickControllerOKButton");
        // Two mode presses picked GRAVITY; a tilt of 0.8 is clamped to 0.5 while 0.125 stays, so y
        // ends a quarter of x.
        Run("tilt 0.8 0.125", "wait 0.2");
        Assert.Equal(13 * Speed, PlayerAt.x, 3);
        Assert.Equal(13 * Speed / 4, PlayerAt.y, 3);
    }

    [Fact]
    public void SettingsShowDefaultsAndCycleModesWithStickOnlyScrollbars()
    {
        Launch();
        Run("stickControllerButton");
        Assert.True(FadedIn("Stick Controller UI"));
        Assert.False(FadedIn("Title UI"));
        Assert.Equal(new[] { 0.2f, 1f, 0.2f, 0.5f }, Scrollbars.Select(s => s.value));
        Assert.Equal("STICK", Text("Control Mode Text"));
        // Default size 0.2 expects scales 1.1 for the stick and 1.4 for its base; size 1 below
        // expects 1.5 and 3.
        Assert.Equal(1.1f, Find("Stick Image").transform.localScale.x, 3);
        Assert.Equal(1.4f, Find("Stick Base Image").transform.localScale.x, 3);
        Assert.Equal(1f, Find("Stick Image").GetComponent<Image>().color.a);
        // Modes cycle STICK, DRAG, GRAVITY and back; the size, transparency and brake scrollbars
        // are usable only in STICK, sensitivity in every mode.
        foreach ((string mode, bool usable) in new[] { ("DRAG", false), ("GRAVITY", false), ("STICK", true) })
        {
            Run("stickControllerControlModeButton");
            Assert.Equal(mode, Text("Control Mode Text"));
            Assert.All(Scrollbars.Take(3), s => Assert.Equal(usable, s.interactable));
            Assert.True(Scrollbars[3].interactable);
        }
        Run("scrollbar size 1", "scrollbar transparent 0.3");
        Assert.Equal(1.5f, Find("Stick Image").transform.localScale.x, 3);
        Assert.Equal(3f, Find("Stick Base Image").transform.localScale.x, 3);
        Assert.All(new[] { "Stick Image", "Stick Base Image" }, i => Assert.Equal(0.3f, Find(i).GetComponent<Image>().color.a));
    }

    [Fact]
    public void OkAppliesAndSavesTheSettingsWhichTheNextLaunchRestores()
    {
        Launch();
        Run("stickControllerButton", "scrollbar size 1", "scrollbar transparent 0.3", "scrollbar brake 0.6", "scrollbar sensitivity 1", "stickControllerOKButton");
        Assert.True(FadedIn("Title UI"));
        Assert.Equal(1.5f, Find("Stick").transform.localScale.x, 3);

        Launch(fresh: false);
        Assert.Equal(3f, Find("Stick Base").transform.localScale.x, 3);
        Assert.Equal(0.3f, Find("Stick").GetComponent<SpriteRenderer>().color.a);
        Run("stickControllerButton");
        Assert.Equal(new[] { 1f, 0.3f, 0.6f, 1f }, Scrollbars.Select(s => s.value));
        Assert.Equal(3f, Find("Stick Base Image").transform.localScale.x, 3);
        StartPractice("stickControllerOKButton");
        // Brake 0.6 keeps a 100 px move, about 0.52 units, from moving the player; 400 px puts the
        // stick at its size-1 cap of 1.5, and sensitivity 1 makes the player 1.5 times the default
        // speed.
        Run("press 540 960", "move 640 960", "wait 0.2");
        Assert.Equal(0, PlayerAt.x);
        Run("move 940 960", "wait 0.2");
        Assert.Equal(1.5f, Find("Stick").transform.position.x, 3);
        Assert.Equal(12 * Speed * 1.5f, PlayerAt.x, 3);
    }
}
