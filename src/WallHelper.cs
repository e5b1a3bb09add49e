/*
 * Runs the wall's animator in timed stages each time the wall is enabled. It is frozen for
 * startDelay, runs for 1.5 seconds, is frozen again for activeTime minus 1 second, then runs on.
 * With startDelay 2 and activeTime 3, it is frozen from 0 to 2 s, runs from 2 to 3.5 s, is frozen
 * from 3.5 to 5.5 s and then runs freely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallHelper : MonoBehaviour {
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private float activeTime;

    private Animator animator;
    private Coroutine activateWallCoroutine;

    public void Awake() {
        animator = GetComponent<Animator>();
    }

    public void OnEnable() {
        // Stopping a leftover sequence first ensures only one sequence drives animator.speed.
        if (activateWallCoroutine != null) {
            StopCoroutine(activateWallCoroutine);
            activateWallCoroutine = null;
        }
        activateWallCoroutine = StartCoroutine(activateWall());
    }

    public void OnDisable() {
        if (activateWallCoroutine != null) {
            StopCoroutine(activateWallCoroutine);
            activateWallCoroutine = null;
        }
    }

    private IEnumerator activateWall() {
        // Freezing the animator first keeps the wall still during the start delay.
        animator.speed = 0;
        yield return new WaitForSeconds(startDelay);
        animator.speed = 1;
        yield return new WaitForSeconds(1.5f);
        animator.speed = 0;
        yield return new WaitForSeconds(activeTime-1f);
        animator.speed = 1;
        // Clears the handle once the sequence finishes, leaving the animator running.
        activateWallCoroutine = null;
    }
}
