/*
 * Runs a sniper turret that checks a ray along its local right axis every frame, out to distance
 * and only against layerMask. The line renderer's end point is set to the hit distance, or to the
 * full length when the ray hits nothing. When a Player-tagged object is hit, bullet particles play
 * and the animator is frozen for firingWaitingTime. A separate coroutine sets the "Animation" bool
 * on after animationStartTime and off again animationDuration later. OnDisable restores position,
 * rotation and animator state so the next enable starts the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sniper : MonoBehaviour {
    [SerializeField]
    private float distance;
    [SerializeField]
    private float animationStartTime;
    [SerializeField]
    private float animationDuration;
    [SerializeField]
    private float firingWaitingTime;
    [SerializeField]
    private LayerMask layerMask;
    
    private LineRenderer lineRenderer;
    private Animator animator;
    private ParticleSystem bulletParticle;

    public void Awake() {
        lineRenderer = GetComponent<LineRenderer>();
        animator = GetComponent<Animator>();
        bulletParticle = GetComponent<ParticleSystem>();
    }

    public void OnEnable() {
        StartCoroutine(animate());
        StartCoroutine(snipe());
    }

    public void OnDisable() {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        animator.speed = 1;
        animator.SetBool("Animation", false);
    }

    private IEnumerator animate() {
        yield return new WaitForSeconds(animationStartTime);
        animator.SetBool("Animation", true);
        yield return new WaitForSeconds(animationDuration);
        animator.SetBool("Animation", false);
    }

    private IEnumerator snipe() {
        while (true) {
            yield return null;
            // The ray checks only colliders on layerMask, so other layers neither block the laser
            // nor count as hits.
            RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, transform.right, distance, layerMask);
            if (raycastHit2D) {
                // Shortens the drawn line so it ends where the ray hit.
                lineRenderer.SetPosition(1, new Vector3(raycastHit2D.distance, 0, 0));

                if (raycastHit2D.transform.CompareTag("Player")) {
                    bulletParticle.Play(true);
                    // Freezing the animator holds the aim while firing, and no raycast runs during
                    // the wait; after it, a player still in line triggers another shot.
                    animator.speed = 0;
                    yield return new WaitForSeconds(firingWaitingTime);
                    animator.speed = 1;
                }
            } else {
                lineRenderer.SetPosition(1, new Vector3(distance, 0, 0));
            }
        }
    }
}
