/*
 * Runs the game's screen flow by switching the "FadeIn" bool on one Animator per screen and
 * calling into the GameManager, DotManager, Player and SoundManager singletons. A run goes from
 * title to mode select, then to phase select (practice only), then buff selection, play and
 * result. From the result screen the player restarts at mode select or goes back to title. When
 * the PlayerPrefs key "RemoveAds" is 1, the buff screen is skipped and the buff is granted for
 * free. Otherwise the buff depends on finishing a video ad. The class also edits and saves the
 * on-screen stick settings and handles the Android back key.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    [SerializeField] private Animator titleUIAnimator;
    [SerializeField] private Animator stickControllerUIAnimator;
    [SerializeField] private Animator playUIAnimator;
    [SerializeField] private Animator phaseUIAnimator;
    [SerializeField] private Animator pauseUIAnimator;
    [SerializeField] private Animator resultUIAnimator;
    [SerializeField] private Animator exitUIAnimator;
    [SerializeField] private Animator modeSelectUIAnimator;
    [SerializeField] private Animator phaseSelectUIAnimator;
    [SerializeField] private Animator buffSelectionUIAnimator;
    [SerializeField] private Text playUISurvivalTimeText;
    /// <summary>
    /// Pool that supplies the texts shown by showIncreaseSecondText; each text is borrowed for one
    /// second and returned by deactivating it.
    /// </summary>
    [SerializeField] private GameObjectPooler playUIIncreaseSecondTextPooler;
    /// <summary>
    /// The canvas sizeDelta serves as the canvas size when world positions are converted to
    /// anchored positions.
    /// </summary>
    [SerializeField] private RectTransform canvasRectTransform;
    [SerializeField] private Text phaseNumberText;
    [SerializeField] private Text phaseNameText;
    [SerializeField] private Text resultUIGameOverText;
    [SerializeField] private Text resultUIKilledByText;
    [SerializeField] private Text resultUISurvivalTimeText;
    /// <summary>
    /// This label's text is also the only record of the control mode being edited, and both
    /// switches compare it to "STICK", "DRAG" and "GRAVITY", so it must keep exactly these
    /// spellings.
    /// </summary>
    [SerializeField] private Text controlModeButtonText;
    [SerializeField] private Scrollbar sizeScrollbar;
    [SerializeField] private Scrollbar transparentScrollbar;
    [SerializeField] private Scrollbar brakeScrollbar;
    [SerializeField] private Scrollbar sensitivityScrollbar;
    [SerializeField] private Image stickImage;
    [SerializeField] private Image stickBaseImage;
    [SerializeField] private StickController stickController;
    [SerializeField] private Image titleUISoundButtonImage;
    [SerializeField] private Image resultUISoundButtonImage;
    [SerializeField] private Sprite soundOnSprite;
    [SerializeField] private Sprite soundOffSprite;
    [SerializeField] private GameObject selfAdObject;

    protected UIManager()
    {

    }

    public void Awake()
    {
        // The self-ad panel appears only while the saved counter is 0; storing 1 and saving right
        // away keeps it from appearing on any later launch.
        titleUIAnimator.SetBool("FadeIn", true);
        if (PlayerPrefs.GetInt("RandomObjectStackSelfAdShowCount", 0) == 0)
        {
            selfAdObject.SetActive(true);
            PlayerPrefs.SetInt("RandomObjectStackSelfAdShowCount", 1);
            PlayerPrefs.Save();
        }
    }

    public void Update()
    {
        checkExit();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Only going to the background mid-game matters: it opens the pause screen, so the run
        // waits for resumeButton; returning to the foreground does nothing here.
        if (pauseStatus)
        {
            if (Singleton<GameManager>.Instance.GameStarted)
            {
                pauseButton();
            }
        }
        else
        {

        }
    }

    public void selfAdButton()
    {
        // Opens a store page and hides the panel; the counter set in Awake already stops the panel
        // from coming back.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.SelneLor.RandomObjectStack");
        selfAdObject.SetActive(false);
    }

    public void startButton()
    {
        titleUIAnimator.SetBool("FadeIn", false);
        Singleton<DotManager>.Instance.hideTitleDot();
        modeSelectUIAnimator.SetBool("FadeIn", true);
    }

    public void restartButton()
    {
        // A restart from the result screen goes back to mode select, not straight into play.
        resultUIAnimator.SetBool("FadeIn", false);
        Singleton<DotManager>.Instance.hidePlayDot();
        modeSelectUIAnimator.SetBool("FadeIn", true);
    }

    public void challengeModeButton()
    {
        // The mode is set before either branch, so startGame sees Challenge whether it runs here
        // or later from the buff screen.
        Singleton<GameManager>.Instance.setGameMode(GameManager.GameMode.Challenge);
        modeSelectUIAnimator.SetBool("FadeIn", false);
        // With ads removed, the buff screen is forced closed, play starts at once, and the player
        // is buffed without watching anything.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            buffSelectionUIAnimator.SetBool("FadeIn", false);
            playUIAnimator.SetBool("FadeIn", true);
            Singleton<Player>.Instance.buffPlayer(true);
            Singleton<GameManager>.Instance.startGame();
        }
        else
        {
            buffSelectionUIAnimator.SetBool("FadeIn", true);
        }
    }

    public void practiceModeButton()
    {
        // Practice adds a phase-select step before the same buff and start logic that
        // challengeModeButton uses.
        Singleton<GameManager>.Instance.setGameMode(GameManager.GameMode.Practice);
        modeSelectUIAnimator.SetBool("FadeIn", false);
        phaseSelectUIAnimator.SetBool("FadeIn", true);
    }

    public void phaseSelectButton(string phaseName)
    {
        // The phase name comes from the button's argument and is stored before the game can start.
        Singleton<GameManager>.Instance.setPracticeModePhaseName(phaseName);
        phaseSelectUIAnimator.SetBool("FadeIn", false);
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            buffSelectionUIAnimator.SetBool("FadeIn", false);
            playUIAnimator.SetBool("FadeIn", true);
            Singleton<Player>.Instance.buffPlayer(true);
            Singleton<GameManager>.Instance.startGame();
        }
        else
        {
            buffSelectionUIAnimator.SetBool("FadeIn", true);
        }
    }

    public void buffSelectionNoButton()
    {
        // Declining the offer starts the run without the buff.
        buffSelectionUIAnimator.SetBool("FadeIn", false);
        playUIAnimator.SetBool("FadeIn", true);
        Singleton<Player>.Instance.buffPlayer(false);
        Singleton<GameManager>.Instance.startGame();
    }

    public void buffSelectionYesButton()
    {
        // The lambda runs only if UnityAds.ShowAd actually shows a video; if no video is ready or
        // one is already showing, nothing here runs and the buff screen stays open. A Finished
        // result grants the buff, while Skipped or Failed still starts the game without it.
        UnityAds.ShowAd(showresult => {
            buffSelectionUIAnimator.SetBool("FadeIn", false);
            playUIAnimator.SetBool("FadeIn", true);
            Singleton<Player>.Instance.buffPlayer(showresult == ShowResult.Finished);
            Singleton<GameManager>.Instance.startGame();
        });
    }

    public void pauseButton()
    {
        // Also reached from OnApplicationPause when the app goes to the background mid-game.
        pauseUIAnimator.SetBool("FadeIn", true);
        Singleton<GameManager>.Instance.pauseGame();
    }

    public void resumeButton()
    {
        pauseUIAnimator.SetBool("FadeIn", false);
        Singleton<GameManager>.Instance.resumeGame();
    }

    public void evaluationButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.SelneLor.DotDodge");
    }

    public void leaderboardButton()
    {
        GPGS.showingLeaderboardUI();
    }

    public void achievementButton()
    {
        GPGS.showingAchievementsUI();
    }

    public void soundButton()
    {
        // Flips the shared mute flag on SoundManager.
        Singleton<SoundManager>.Instance.Mute = !Singleton<SoundManager>.Instance.Mute;
    }

    public void updateSoundButtonImage(bool mute)
    {
        // Keeps the title and result sound buttons showing the same sprite for the given mute
        // state.
        if (mute)
        {
            titleUISoundButtonImage.sprite = soundOffSprite;
            resultUISoundButtonImage.sprite = soundOffSprite;
        }
        else
        {
            titleUISoundButtonImage.sprite = soundOnSprite;
            resultUISoundButtonImage.sprite = soundOnSprite;
        }
    }

    public void exitButton()
    {
        exit();
    }

    public void titleButton()
    {
        // Returns from the result screen to title, swapping the play dot for the title dot and
        // switching the music back to the title BGM.
        resultUIAnimator.SetBool("FadeIn", false);
        titleUIAnimator.SetBool("FadeIn", true);
        Singleton<DotManager>.Instance.hidePlayDot();
        Singleton<DotManager>.Instance.showTitleDot();
        Singleton<SoundManager>.Instance.playBGM(SoundManager.BGM.Title);
    }

    public void stickControllerButton()
    {
        titleUIAnimator.SetBool("FadeIn", false);
        stickControllerUIAnimator.SetBool("FadeIn", true);
        // Loads the saved settings into the editor; when nothing was saved, the defaults are size
        // 0.2, transparency 1, brake 0.2 and sensitivity 0.5.
        sizeScrollbar.value = PlayerPrefs.GetFloat("SizeScrollbar", 0.2f);
        transparentScrollbar.value = PlayerPrefs.GetFloat("TransparentScrollbar", 1f);
        brakeScrollbar.value = PlayerPrefs.GetFloat("BrakeScrollbar", 0.2f);
        sensitivityScrollbar.value = PlayerPrefs.GetFloat("SensitivityScrollbar", 0.5f);
        // The preview sizes and alpha come from stickController rather than from the scrollbars,
        // so the preview shows the settings currently in effect.
        stickImage.transform.localScale = stickController.getStickSize();
        stickBaseImage.transform.localScale = stickController.getStickBaseSize();
        // The enum name in upper case becomes the label that both switches treat as the current
        // mode.
        controlModeButtonText.text = stickController.getControlMode().ToString().ToUpperInvariant();

        // Only STICK allows size, transparency and brake to be edited; sensitivity stays editable
        // in every mode, and a label outside the three cases leaves access unchanged.
        switch (controlModeButtonText.text)
        {
            case "STICK":
                sizeScrollbar.interactable = true;
                transparentScrollbar.interactable = true;
                brakeScrollbar.interactable = true;
                break;

            case "DRAG":
                sizeScrollbar.interactable = false;
                transparentScrollbar.interactable = false;
                brakeScrollbar.interactable = false;
                break;

            case "GRAVITY":
                sizeScrollbar.interactable = false;
                transparentScrollbar.interactable = false;
                brakeScrollbar.interactable = false;
                break;
        }

        // Color is a struct, so the alpha is changed on copies that are then assigned back;
        // setting the alpha through the property directly would not compile.
        Color stickImageColor = stickImage.color;
        Color stickBaseImageColor = stickBaseImage.color;

        stickImageColor.a = stickController.getTransparent();
        stickBaseImageColor.a = stickController.getTransparent();

        stickImage.color = stickImageColor;
        stickBaseImage.color = stickBaseImageColor;
    }

    public void stickControllerControlModeButton()
    {
        // Cycles STICK to DRAG to GRAVITY and back to STICK, changing only the label and scrollbar
        // access; nothing reaches stickController until stickControllerOKButton.
        switch (controlModeButtonText.text)
        {
            case "STICK":
                controlModeButtonText.text = "DRAG";
                sizeScrollbar.interactable = false;
                transparentScrollbar.interactable = false;
                brakeScrollbar.interactable = false;
                break;

            case "DRAG":
                controlModeButtonText.text = "GRAVITY";
                sizeScrollbar.interactable = false;
                transparentScrollbar.interactable = false;
                brakeScrollbar.interactable = false;
                break;

            case "GRAVITY":
                controlModeButtonText.text = "STICK";
                sizeScrollbar.interactable = true;
                transparentScrollbar.interactable = true;
                brakeScrollbar.interactable = true;
                break;
        }
    }

    public void stickControllerSizeScrollbar()
    {
        // Scale grows linearly from 1: a value of 0.2 gives stick 1.1 and base 1.4, and a value of
        // 1 gives 1.5 and 3.0, so the base grows four times as fast as the stick.
        stickImage.transform.localScale = Vector3.one + Vector3.one * sizeScrollbar.value * 0.5f;
        stickBaseImage.transform.localScale = Vector3.one + Vector3.one * sizeScrollbar.value * 2.0f;
    }

    public void stickControllerTransparentScrollbar()
    {
        // Applies the scrollbar value as alpha to both images as a live preview only.
        Color stickImageColor = stickImage.color;
        Color stickBaseImageColor = stickBaseImage.color;

        stickImageColor.a = transparentScrollbar.value;
        stickBaseImageColor.a = transparentScrollbar.value;

        stickImage.color = stickImageColor;
        stickBaseImage.color = stickBaseImageColor;
    }

    public void stickControllerBrakeScrollbar()
    {

    }

    public void stickControllerSensitivityScrollbar()
    {

    }

    public void stickControllerOKButton()
    {
        titleUIAnimator.SetBool("FadeIn", true);
        stickControllerUIAnimator.SetBool("FadeIn", false);
        // Saves all four scrollbar values, then passes the edited mode, the preview sizes and the
        // scrollbar values to stickController.
        PlayerPrefs.SetFloat("SizeScrollbar", sizeScrollbar.value);
        PlayerPrefs.SetFloat("TransparentScrollbar", transparentScrollbar.value);
        PlayerPrefs.SetFloat("BrakeScrollbar", brakeScrollbar.value);
        PlayerPrefs.SetFloat("SensitivityScrollbar", sensitivityScrollbar.value);
        PlayerPrefs.Save();
        stickController.setControlMode(controlModeButtonText.text, true);
        // Only the x scale is passed, since the size scrollbar scales every axis by the same
        // amount.
        stickController.setStickSize(stickImage.transform.localScale.x, true);
        stickController.setStickBaseSize(stickBaseImage.transform.localScale.x, true);
        stickController.setTransparent(transparentScrollbar.value, true);
        stickController.setBrake(brakeScrollbar.value, true);
        stickController.setSensitivity(sensitivityScrollbar.value, true);
    }

    public void showPhaseUI(string phaseNumber, string phaseName)
    {
        phaseNumberText.text = phaseNumber;
        phaseNameText.text = phaseName;
        // The phase banner is played directly as a state by its full path, instead of through the
        // FadeIn bool used by the other screens.
        phaseUIAnimator.Play("Base Layer.PhaseUIFadeInOut");
    }

    public void showResultUI(string gameOverText, string killedByText, string survivalTimeText, Color survivalTimeTextColor)
    {
        resultUIGameOverText.text = gameOverText;
        resultUIKilledByText.text = killedByText;
        resultUISurvivalTimeText.text = survivalTimeText;
        resultUISurvivalTimeText.color = survivalTimeTextColor;

        // Swaps the play screen for the result screen once the texts are filled in, then starts
        // SoundManager's volume-down animation.
        resultUIAnimator.SetBool("FadeIn", true);
        playUIAnimator.SetBool("FadeIn", false);

        Singleton<SoundManager>.Instance.playVolumeDownAnimation();
    }

    public void updateSurvivalTimeText(int survivalTime)
    {
        playUISurvivalTimeText.text = survivalTime.ToString();
    }

    public void showIncreaseSecondText(Vector3 worldPosition)
    {
        // Runs as a coroutine so each text can hide itself after one second while other texts
        // overlap it.
        StartCoroutine(showIncreaseSecondTextCoroutine(worldPosition));
    }

    private IEnumerator showIncreaseSecondTextCoroutine(Vector3 worldPosition)
    {
        GameObject text = playUIIncreaseSecondTextPooler.GetPooledObject();
        text.SetActive(true);

        // The world position becomes viewport coordinates from 0 to 1, which are then rescaled to
        // canvas units measured from the canvas centre; on a 1080×1920 canvas, viewport (0.5,
        // 0.75) gives (0, 480).
        Vector2 viewportPosition = Camera.main.WorldToViewportPoint(worldPosition);
        Vector2 screenPosition = new Vector2((viewportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f), (viewportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f));
        text.GetComponent<RectTransform>().anchoredPosition = screenPosition;

        // Deactivating the text after one second returns it to the pool for reuse.
        yield return new WaitForSeconds(1.0f);

        text.SetActive(false);

        yield break;
    }

    private void checkExit()
    {
        // On Android the back key arrives as KeyCode.Escape; on other platforms this check never
        // calls exit.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                exit();
            }
        }
    }

    private void exit()
    {
        // The first press plays the exit prompt, and a second press while layer 0 is still in that
        // state quits; once the state has moved on, the next press shows the prompt again.
        int exitUIFadeInOut = Animator.StringToHash("Base Layer.ExitUIFadeInOut");

        if (exitUIAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == exitUIFadeInOut)
        {
            Application.Quit();
        }

        else
        {
            exitUIAnimator.Play(exitUIFadeInOut);
        }
    }
}
