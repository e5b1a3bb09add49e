/*
 * Runs one play session. startGame switches to game music, hides the banner, starts counting
 * survival time and asks DotManager for the dots of the current mode. endGame reverses that,
 * converts the time to ten-thousandths of a second and sends the result texts to UIManager. Call
 * setGameMode, and setPracticeModePhaseName for practice, before startGame, because it reads both.
 * GameStarted guards both methods so repeated calls do nothing, and DotManager polls it to stop
 * its phases.
 */
using System.Collections;
using System;
using UnityEngine;

public class GameManager : Singleton<GameManager> {

	[SerializeField]
	Animator playerAnimator;

	[SerializeField]
	StickController stickController;

	[SerializeField]
	GMAds gmAds;

	GameMode gameMode;

	Coroutine measureSurvivalTimeCoroutine;

	/// <summary>
	/// The phase name passed to DotManager.showOnePlayDot in practice mode.
	/// </summary>
	string practiceModePhaseName = string.Empty;
	
	protected GameManager() { }

	public bool GameStarted {
		get;
		private set;
	}

	public double SurvivalTime {
		get;
		private set;
	}

	/// <summary>
	/// Counts runs started since Awake and decides when an interstitial follows a run.
	/// </summary>
	public int GamePlayCount {
		get;
		private set;
	}

	public void Awake () {
		GameStarted = false;
		SurvivalTime = 0.0;
		GamePlayCount = 0;

		GPGS.initialize ();

		gmAds.showBannerAd ();

		Singleton<SoundManager>.Instance.playBGM (SoundManager.BGM.Title);
	}

	public void setGameMode (GameMode gameMode) {
		this.gameMode = gameMode;
	}
	
	public void setPracticeModePhaseName (string phaseName) {
		practiceModePhaseName = phaseName;
	}

	public void startGame () {
		if (GameStarted == false) {
			GameStarted = true;
			GamePlayCount++;
			
			gmAds.hideBannerAd ();
			
			if (measureSurvivalTimeCoroutine == null) {
				measureSurvivalTimeCoroutine = StartCoroutine (measureSurvivalTime ());
			}
			
			Singleton<SoundManager>.Instance.playBGM (SoundManager.BGM.Game);
			
			playerAnimator.SetBool ("FadeIn", true);
			stickController.showStickController ();

			// GameMode.None still starts timing and controls but shows no dots.
			switch (gameMode) {
				case GameMode.Challenge:
					Singleton<DotManager>.Instance.showPlayDot ();
					break;
				case GameMode.Practice:
					Singleton<DotManager>.Instance.showOnePlayDot (practiceModePhaseName);
					break;
			}
		}
	}

	public void endGame (bool clearPracticeMode = false) {
		if (GameStarted == true) {
			GameStarted = false;
			
			// Plays are counted at start, so the ad follows runs 3, 6, 9 and so on, and it appears
			// 4 seconds after the result.
			if (GamePlayCount % 3 == 0) {
				gmAds.showInterstitialAd (4.0f);
			}
			
			gmAds.showBannerAd ();

			if (measureSurvivalTimeCoroutine != null) {
				StopCoroutine (measureSurvivalTimeCoroutine);
				measureSurvivalTimeCoroutine = null;
			}

			playerAnimator.SetBool ("FadeIn", false);
			stickController.hideStickController ();

			// The time becomes an int in ten-thousandths of a second: 12.34567 s rounds to 12.3457
			// and is stored as 123457, and the text turns it back into "12.3457".
			double survivalTimeSeconds = Math.Round (SurvivalTime, 4);
			int survivalTime = (int)Math.Round (survivalTimeSeconds * 10000);

			string gameOverText = string.Empty;
			string killedByText = string.Empty;
			string survivalTimeText = string.Empty;
			Color survivalTimeTextColor = Color.white;

			switch (gameMode) {
				case GameMode.Challenge:
					// Reaching the final phase counts as a clear in challenge mode, since
					// DotManager never ends the final dot on its own.
					if (Singleton<DotManager>.Instance.CurrentPhaseName.Equals ("Infinite")) {
						gameOverText = "GAME CLEAR";
						killedByText = "Perfect!";
					
						GPGS.unlockingAchievement ("ACHIEVEMENT_INFINITE_ID");
					}
					else {
						gameOverText = "GAME OVER";
						killedByText = "killed by " + Singleton<DotManager>.Instance.CurrentPhaseName;
					}
				
					GPGS.postingScoreToLeaderboard (survivalTime);
				
					survivalTimeText = (survivalTime / 10000d).ToString ("0.0000");
					
					// The best time is kept in PlayerPrefs in the same units, and a new best is
					// shown in yellow.
					if (survivalTime > PlayerPrefs.GetInt ("SurvivalTime", 0)) {
						PlayerPrefs.SetInt ("SurvivalTime", survivalTime);
						PlayerPrefs.Save ();
						
						survivalTimeTextColor = Color.yellow;
					}
					else {
						survivalTimeTextColor = Color.white;
					}
					
					break;
				case GameMode.Practice:
					if (clearPracticeMode) {
						gameOverText = "PHASE CLEAR";
						killedByText = "Nice!";
					}
					else {
						// In practice mode, dying in "Hunger" or "Infinite" is still reported as a
						// clear.
						if (Singleton<DotManager>.Instance.CurrentPhaseName.Equals ("Hunger") || Singleton<DotManager>.Instance.CurrentPhaseName.Equals ("Infinite")) {
							gameOverText = "PHASE CLEAR";
							killedByText = "Nice!";
						}
						else {
							gameOverText = "GAME OVER";
							killedByText = "killed by " + Singleton<DotManager>.Instance.CurrentPhaseName;
						}
					}

					survivalTimeText = (survivalTime / 10000d).ToString ("0.0000");
					survivalTimeTextColor = Color.white;

					break;
			}
			
			Singleton<UIManager>.Instance.showResultUI (gameOverText, killedByText, survivalTimeText, survivalTimeTextColor);
		}
	}
	
	/// <summary>
	/// Adds time on top of the per-frame count, so these additions appear in the UI and the result.
	/// </summary>
	public void increaseSurvivalTime (double time) {
		SurvivalTime += time;
	}
	
	IEnumerator measureSurvivalTime () {
		SurvivalTime = 0;
		
		while (true) {
			yield return null;
			
			// Uses scaled deltaTime, so the count stops while pauseGame has set timeScale to 0.
			SurvivalTime += Time.deltaTime;
			
			// The UI gets whole seconds, truncated, so 12.9 is shown as 12.
			Singleton<UIManager>.Instance.updateSurvivalTimeText ((int)SurvivalTime);
		}
	}

	public void pauseGame () {
		// timeScale 0 also stalls WaitForSeconds, so the phase timers in DotManager stop too.
		Time.timeScale = 0.0f;
		
		Singleton<SoundManager>.Instance.playVolumeDownAnimation ();
	}
	
	public void resumeGame () {
		Time.timeScale = 1.0f;
		
		Singleton<SoundManager>.Instance.playVolumeUpAnimation ();
	}
	
	public enum GameMode {
		None,
		Challenge,
		Practice
	};
}
