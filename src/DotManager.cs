/*
 * Controls which hazard dot object is active: a random title dot at start, a shuffled sequence of
 * play dots in challenge mode, or one chosen dot in practice mode. GameManager starts and ends a
 * run. This class activates the dot objects, reports each phase to UIManager and unlocks an
 * achievement for each phase survived. Each coroutine is tracked in a field that is nulled when it
 * ends, which stops a second copy from starting. The show coroutines wait until a running hide
 * coroutine has finished, so the old dot is switched off before a new one appears.
 * CurrentPhaseName lets GameManager word its result screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DotDodge;

public class DotManager : Singleton<DotManager> {

	/// <summary>
	/// Includes the final phase, so a challenge run shows maxPlayPhase - 1 shuffled play dots
	/// before finalDot.
	/// </summary>
	[SerializeField]
	int maxPlayPhase;

	[SerializeField]
	GameManager gameManager;

	[SerializeField]
	float dotFadeOutTime;

	[SerializeField]
	Animator dotFadeOutImageAnimator;

	[SerializeField]
	DotInfo[] titleDots;

	[SerializeField]
	DotInfo[] playDots;

	[SerializeField]
	DotInfo finalDot;

	/// <summary>
	/// Holds the last phase shown; GameManager reads it after a run to choose the result text.
	/// </summary>
	string currentPhaseName;
	GameObject currentTitleDot;
	GameObject currentPlayDot;

	/// <summary>
	/// Each handle is non-null only while its coroutine runs, and it is checked to refuse a second
	/// start.
	/// </summary>
	Coroutine hideTitleDotCoroutineCheck;
	Coroutine showPlayDotCoroutineCheck;
	Coroutine showOnePlayDotCoroutineCheck;
	Coroutine hidePlayDotCoroutineCheck;

	protected DotManager() { }

	public string CurrentPhaseName {
		get { return currentPhaseName; }
	}
	
	public void Awake () {
		showTitleDot ();
	}
	
	/// <summary>
	/// Does nothing if a title dot is already shown or titleDots is empty; Random.Range with int
	/// bounds excludes the upper bound, so every index it picks is valid.
	/// </summary>
	public void showTitleDot () {
		if (currentTitleDot == null) {
			if (titleDots.Length > 0) {
				currentTitleDot = titleDots[Random.Range(0, titleDots.Length)].dot;
				currentTitleDot.SetActive (true);
			}
		}
	}

	public void hideTitleDot () {
		if (currentTitleDot != null) {
			if (hideTitleDotCoroutineCheck == null) {
				hideTitleDotCoroutineCheck = StartCoroutine (hideTitleDotCoroutine ());
			}
		}
	}

	IEnumerator hideTitleDotCoroutine () {
		// The fade image animation plays while the dot is still visible; the dot is turned off
		// only after dotFadeOutTime, so it disappears behind the fade.
		dotFadeOutImageAnimator.Play ("Base Layer.DotFadeOutImage");		
		yield return new WaitForSeconds (dotFadeOutTime);
		currentTitleDot.SetActive (false);
		currentTitleDot = null;
		hideTitleDotCoroutineCheck = null;
	}

	public void showPlayDot () {
		if (showPlayDotCoroutineCheck == null) {
			showPlayDotCoroutineCheck = StartCoroutine (showPlayDotCoroutine());
		}
	}

	public void showOnePlayDot (string phaseName) {
		if (showOnePlayDotCoroutineCheck == null) {
			showOnePlayDotCoroutineCheck = StartCoroutine (showOnePlayDotCoroutine(phaseName));
		}
	}

	IEnumerator showPlayDotCoroutine () {
		// Waits for a pending fade-out, which would otherwise deactivate the dot this coroutine is
		// about to show.
		while (hidePlayDotCoroutineCheck != null) {
			yield return null;
		}

		// The indices form a permutation, so each play dot appears at most once per run.
		int[] randomIndexArray = generateRandomIndexArray (playDots.Length);
		int index = 0;

		// The loop ends when GameStarted goes false, or when the final dot has been shown.
		while (gameManager.GameStarted) {
			if (currentPlayDot != null) {
				currentPlayDot.SetActive (false);
				currentPlayDot = null;
			}

			// Example with maxPlayPhase 4: index 0, 1 and 2 show three shuffled dots labelled
			// PHASE 1 to PHASE 3, because index is incremented before the label is built. Then
			// index 3 falls to the else branch and finalDot stays on. randomIndexArray has
			// playDots.Length entries, so maxPlayPhase - 1 must not exceed that length.
			if (index < maxPlayPhase - 1) {
				DotInfo dotInfo = playDots [randomIndexArray [index++]];
				
				currentPhaseName = dotInfo.phaseName;
				currentPlayDot = dotInfo.dot;
				currentPlayDot.SetActive (true);
				
				Singleton<UIManager>.Instance.showPhaseUI("PHASE " + index, currentPhaseName);
				yield return new WaitForSeconds(dotInfo.activeTime);

				// The achievement is granted only if the run was still going when the phase's time
				// ran out, meaning the player outlasted it.
				if (gameManager.GameStarted) {
					unlockPhaseAchievement (dotInfo.phaseName);
				}
			}
			else {
				DotInfo dotInfo = finalDot;

				currentPhaseName = dotInfo.phaseName;
				currentPlayDot = dotInfo.dot;
				currentPlayDot.SetActive (true);
				
				Singleton<UIManager>.Instance.showPhaseUI("FINAL PHASE", currentPhaseName);
				// The final dot has no timer; it stays active until hidePlayDot fades it out.
				break;
			}
		}
	}

	IEnumerator showOnePlayDotCoroutine (string phaseName) {
		while (hidePlayDotCoroutineCheck != null) {
			yield return null;
		}

		DotInfo dotInfo = new DotInfo ();
		
		// Each name maps to a fixed slot of playDots, so the inspector order of playDots must
		// match these indices; "Infinite" uses finalDot instead.
		switch (phaseName) {
			case "Arrow":
				dotInfo = playDots [32];
				break;
			case "Bubble":
				dotInfo = playDots [11];
				break;
			case "Circle":
				dotInfo = playDots [19];
				break;
			case "Clone":
				dotInfo = playDots [13];
				break;
			case "Compression":
				dotInfo = playDots [20];
				break;
			case "Expressway":
				dotInfo = playDots [21];
				break;
			case "Falling":
				dotInfo = playDots [18];
				break;
			case "Firework":
				dotInfo = playDots [17];
				break;
			case "Flower":
				dotInfo = playDots [3];
				break;
			case "Grenade":
				dotInfo = playDots [10];
				break;
			case "Hail":
				dotInfo = playDots [2];
				break;
			case "Heavy Machine Gun":
				dotInfo = playDots [9];
				break;
			case "Hellfire Missile":
				dotInfo = playDots [35];
				break;
			case "Hunger":
				dotInfo = playDots [34];
				break;
			case "Hypnosis":
				dotInfo = playDots [12];
				break;
			case "Iron Ball":
				dotInfo = playDots [29];
				break;
			case "Laser":
				dotInfo = playDots [5];
				break;
			case "Laser Beam":
				dotInfo = playDots [26];
				break;
			case "Laser Cutter":
				dotInfo = playDots [25];
				break;
			case "Laser Reflection":
				dotInfo = playDots [27];
				break;
			case "Leaf":
				dotInfo = playDots [14];
				break;
			case "Maze":
				dotInfo = playDots [15];
				break;
			case "Meteor":
				dotInfo = playDots [33];
				break;
			case "Missile":
				dotInfo = playDots [8];
				break;
			case "Plasma Beam":
				dotInfo = playDots [24];
				break;
			case "Pollen":
				dotInfo = playDots [16];
				break;
			case "Rain":
				dotInfo = playDots [0];
				break;
			case "Slime":
				dotInfo = playDots [23];
				break;
			case "Sniper":
				dotInfo = playDots [31];
				break;
			case "Snow":
				dotInfo = playDots [1];
				break;
			case "Sprinkler":
				dotInfo = playDots [4];
				break;
			case "Star":
				dotInfo = playDots [7];
				break;
			case "Sword":
				dotInfo = playDots [30];
				break;
			case "Tornado":
				dotInfo = playDots [28];
				break;
			case "Torpedo":
				dotInfo = playDots [22];
				break;
			case "Wave":
				dotInfo = playDots [6];
				break;
			case "Infinite":
				dotInfo = finalDot;
				break;
		}
		
		currentPhaseName = dotInfo.phaseName;
		currentPlayDot = dotInfo.dot;
		currentPlayDot.SetActive (true);
		
		Singleton<UIManager>.Instance.showPhaseUI("PRACTICE MODE", currentPhaseName);
		yield return new WaitForSeconds(dotInfo.activeTime);

		// If the run is still going after activeTime, the phase counts as cleared: its achievement
		// is unlocked and endGame(true) reports a practice clear. endGame itself does nothing once
		// the run has already ended.
		if (gameManager.GameStarted) {
			unlockPhaseAchievement (dotInfo.phaseName);
		}

		Singleton<GameManager>.Instance.endGame (true);
	}

	public void hidePlayDot () {
		// Stops whichever show coroutine was started and starts one shared fade-out. The null
		// check on hidePlayDotCoroutineCheck keeps the fade from starting twice when both handles
		// are set. If neither show coroutine was started, nothing happens.
		if (showPlayDotCoroutineCheck != null) {
			StopCoroutine (showPlayDotCoroutineCheck);
			showPlayDotCoroutineCheck = null;

			if (hidePlayDotCoroutineCheck == null) {
				hidePlayDotCoroutineCheck = StartCoroutine (hidePlayDotCoroutine());
			}
		}

		if (showOnePlayDotCoroutineCheck != null) {
			StopCoroutine (showOnePlayDotCoroutineCheck);
			showOnePlayDotCoroutineCheck = null;

			if (hidePlayDotCoroutineCheck == null) {
				hidePlayDotCoroutineCheck = StartCoroutine (hidePlayDotCoroutine());
			}
		}
	}

	IEnumerator hidePlayDotCoroutine () {
		dotFadeOutImageAnimator.Play ("Base Layer.DotFadeOutImage");		
		yield return new WaitForSeconds (dotFadeOutTime);
		// Deactivates whichever dot is current at the moment the fade time has passed.
		currentPlayDot.SetActive (false);
		currentPlayDot = null;
		hidePlayDotCoroutineCheck = null;
	}
	
	/// <summary>
	/// Fisher-Yates shuffle of 0..size-1. Random.Range(0, i + 1) can pick i itself, so an element
	/// may stay in place at its own step. For size 0 or 1 the array is returned unshuffled.
	/// </summary>
	int[] generateRandomIndexArray (int size) {
		int[] indexArray = new int[size];
		
		for (int i = 0; i < size; i++) {
			indexArray [i] = i;
		}
		
		for (int i = size - 1; i > 0; i--) {
			// For size 3: at i = 2 the last slot swaps with a random slot from 0 to 2, then at i =
			// 1 slot 1 swaps with slot 0 or itself, which gives one of the six orderings.
			int indexToSwap = Random.Range(0, i + 1);
			int temp = indexArray[i];
			indexArray[i] = indexArray[indexToSwap];
			indexArray[indexToSwap] = temp;
		}
		
		return indexArray;
	}

	void unlockPhaseAchievement (string phaseName) {
		// Names not listed here, such as "Infinite", unlock nothing; GameManager unlocks an
		// achievement for that one itself at the end of a challenge run.
		switch (phaseName) {
			case "Rain":
				GPGS.unlockingAchievement(GPGSIDs.achievement_rain);
				break;
			case "Snow":
				GPGS.unlockingAchievement(GPGSIDs.achievement_snow);
				break;
			case "Hail":
				GPGS.unlockingAchievement(GPGSIDs.achievement_hail);
				break;
			case "Flower":
				GPGS.unlockingAchievement(GPGSIDs.achievement_flower);
				break;
			case "Sprinkler":
				GPGS.unlockingAchievement(GPGSIDs.achievement_sprinkler);
				break;
			case "Laser":
				GPGS.unlockingAchievement(GPGSIDs.achievement_laser);
				break;
			case "Wave":
				GPGS.unlockingAchievement(GPGSIDs.achievement_wave);
				break;
			case "Star":
				GPGS.unlockingAchievement(GPGSIDs.achievement_star);
				break;
			case "Missile":
				GPGS.unlockingAchievement(GPGSIDs.achievement_missile);
				break;
			case "Heavy Machine Gun":
				GPGS.unlockingAchievement(GPGSIDs.achievement_heavy_machine_gun);
				break;
			case "Grenade":
				GPGS.unlockingAchievement(GPGSIDs.achievement_grenade);
				break;
			case "Bubble":
				GPGS.unlockingAchievement(GPGSIDs.achievement_bubble);
				break;
			case "Hypnosis":
				GPGS.unlockingAchievement(GPGSIDs.achievement_hypnosis);
				break;
			case "Clone":
				GPGS.unlockingAchievement(GPGSIDs.achievement_clone);
				break;
			case "Leaf":
				GPGS.unlockingAchievement(GPGSIDs.achievement_leaf);
				break;
			case "Maze":
				GPGS.unlockingAchievement(GPGSIDs.achievement_maze);
				break;
			case "Pollen":
				GPGS.unlockingAchievement(GPGSIDs.achievement_pollen);
				break;
			case "Firework":
				GPGS.unlockingAchievement(GPGSIDs.achievement_firework);
				break;
			case "Falling":
				GPGS.unlockingAchievement(GPGSIDs.achievement_falling);
				break;
			case "Circle":
				GPGS.unlockingAchievement(GPGSIDs.achievement_circle);
				break;
			case "Compression":
				GPGS.unlockingAchievement(GPGSIDs.achievement_compression);
				break;
			case "Expressway":
				GPGS.unlockingAchievement(GPGSIDs.achievement_expressway);
				break;
			case "Torpedo":
				GPGS.unlockingAchievement(GPGSIDs.achievement_torpedo);
				break;
			case "Slime":
				GPGS.unlockingAchievement(GPGSIDs.achievement_slime);
				break;
			case "Plasma Beam":
				GPGS.unlockingAchievement(GPGSIDs.achievement_plasma_beam);
				break;
			case "Laser Cutter":
				GPGS.unlockingAchievement(GPGSIDs.achievement_laser_cutter);
				break;
			case "Laser Beam":
				GPGS.unlockingAchievement(GPGSIDs.achievement_laser_beam);
				break;
			case "Laser Reflection":
				GPGS.unlockingAchievement(GPGSIDs.achievement_laser_reflection);
				break;
			case "Tornado":
				GPGS.unlockingAchievement(GPGSIDs.achievement_tornado);
				break;
			case "Iron Ball":
				GPGS.unlockingAchievement(GPGSIDs.achievement_iron_ball);
				break;
			case "Sword":
				GPGS.unlockingAchievement(GPGSIDs.achievement_sword);
				break;
			case "Sniper":
				GPGS.unlockingAchievement(GPGSIDs.achievement_sniper);
				break;
			case "Arrow":
				GPGS.unlockingAchievement(GPGSIDs.achievement_arrow);
				break;
			case "Meteor":
				GPGS.unlockingAchievement(GPGSIDs.achievement_meteor);
				break;
			case "Hunger":
				GPGS.unlockingAchievement(GPGSIDs.achievement_hunger);
				break;
			case "Hellfire Missile":
				GPGS.unlockingAchievement(GPGSIDs.achievement_hellfire_missile);
				break;
		}
	}

	/// <summary>
	/// Set up in the inspector: the object to activate, how many seconds its phase lasts, and the
	/// name used for the UI, the practice lookup and the achievement switch.
	/// </summary>
	[System.Serializable]
	public struct DotInfo {
		public GameObject dot;
		public float activeTime;
		public string phaseName;
	} 
}
