/*
 * Runs a homing missile that replays each time it is enabled. A coroutine resets the missile to
 * the position it had in Awake, waits startDelay seconds, then steers toward target for
 * startLifetime seconds. The flight ends when that time runs out or when any trigger contact
 * arrives first; either way the collider is switched off and the explosion object is shown. While
 * moveMissileCoroutine is non-null the missile counts as in flight, so only one of the two endings
 * takes effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Missile : MonoBehaviour {

    [SerializeField]
    private Transform target;
    [SerializeField]
    private GameObject dotPlayMissileExplosion;
    [SerializeField]
    private float movementSpeed;
    [SerializeField]
    private float rotationSpeed;
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private float startLifetime;

    private CircleCollider2D circleCollider2D;
    private Coroutine moveMissileCoroutine;

    private Vector2 startingPosition = Vector2.zero;

    public void Awake() {
        circleCollider2D = GetComponent<CircleCollider2D>();
        // Captured once, so every replay starts from the placement position rather than from where
        // the last flight ended.
        startingPosition = transform.position;
    }

    public void OnEnable() {
        if (moveMissileCoroutine == null) {
            moveMissileCoroutine = StartCoroutine(moveMissile());
        }
    }

    public void OnDisable() {
        if (moveMissileCoroutine != null) {
            StopCoroutine(moveMissileCoroutine);
            moveMissileCoroutine = null;
        }
    }

    /// <summary>
    /// Takes no collider argument, so contact with any trigger counts; the null check ignores hits
    /// after the flight has already ended.
    /// </summary>
    public void OnTriggerEnter2D() {
        if (moveMissileCoroutine != null) {
            StopCoroutine(moveMissileCoroutine);
            moveMissileCoroutine = null;
            circleCollider2D.enabled = false;
            dotPlayMissileExplosion.SetActive(true);
        }
    }

    private IEnumerator moveMissile() {
        circleCollider2D.enabled = true;
        dotPlayMissileExplosion.SetActive(false);
        transform.position = startingPosition;
        //Wait For Start Delay
        float delay = 0;
        // With startDelay at 0 the loop is skipped and steering begins on the first frame.
        while (delay < startDelay) {
            yield return null;
            delay += Time.deltaTime;
        }
        //Move
        float lifetime = 0;
        while (lifetime < startLifetime) {
            yield return null;
            lifetime += Time.deltaTime;
            // FromToRotation turns forward onto the direction to the target, and composing it with
            // the current rotation gives the fully target-facing rotation.
            Quaternion toRotation = Quaternion.FromToRotation(transform.forward, target.position - transform.position) * transform.rotation;
            // rotationSpeed is the fraction of the remaining turn closed each frame, and deltaTime
            // does not scale it; for example 0.1 closes 10% per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, toRotation, rotationSpeed);
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
        }
        // Cleared before exploding so a later trigger contact finds no flight and does nothing.
        moveMissileCoroutine = null;
        circleCollider2D.enabled = false;
        dotPlayMissileExplosion.SetActive(true);
    }
}
