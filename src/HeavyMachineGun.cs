/*
 * Runs a rotating gun hazard for one lifetime after each enable. It waits startDelay with its
 * animator frozen, rotates with its edge collider armed for startLifetime seconds, then disarms
 * and fades its laser sprite out. A trigger contact while armed starts one burst, during which
 * rotation stops, the laser sprite dims and the particle system fires. All coroutines share the
 * color field, so each alpha change starts from the last one made.
 */
using UnityEngine;
using System.Collections;

public class HeavyMachineGun : MonoBehaviour {
	
	[Range(0.0f, 1.0f)]
	[SerializeField]
	float rotationSpeed = 1.0f;
	
	[SerializeField]
	SpriteRenderer laserSprite;

	[SerializeField]
	float laserSpriteFadeOutSpeed;

	[SerializeField]
	float waitingTimeAfterFiring;

	[SerializeField]
	float startDelay;

	[SerializeField]
	float startLifetime;

	ParticleSystem heavyMachineGun;
	EdgeCollider2D edgeCollider2D;
	Animator animator;

	Coroutine firingCoroutine;
	Coroutine laserSpriteFadeOutCoroutine;

	Color color;
	
	public void Awake () {
		heavyMachineGun = GetComponent<ParticleSystem> ();
		edgeCollider2D = GetComponent<EdgeCollider2D> ();
		animator = GetComponent<Animator> ();

		color = laserSprite.color;
	}
	
	public void OnEnable () {
		StartCoroutine (checkLifetime ());
	}

	public void OnDisable () {
		if (firingCoroutine != null) {
			StopCoroutine (firingCoroutine);
			firingCoroutine = null;
		}
		
		if (laserSpriteFadeOutCoroutine != null) {
			StopCoroutine (laserSpriteFadeOutCoroutine);
			laserSpriteFadeOutCoroutine = null;
		}
	}

	/// <summary>
	/// The parameterless form still receives trigger events; while a burst is running, further
	/// contacts are ignored.
	/// </summary>
	public void OnTriggerEnter2D () {
		if (firingCoroutine == null) {
			firingCoroutine = StartCoroutine (firing());
		}
	}

	IEnumerator firing () {
		animator.enabled = false;
		color.a = 0.35f;
		laserSprite.color = color;
		
		heavyMachineGun.Play ();
		
		// Waits out the particle system's duration and start delay plus waitingTimeAfterFiring
		// before rotation resumes.
		yield return new WaitForSeconds(heavyMachineGun.duration + heavyMachineGun.startDelay + waitingTimeAfterFiring);
		
		animator.enabled = true;
		color.a = 1.0f;
		laserSprite.color = color;
		
		firingCoroutine = null;
	}
	
	IEnumerator checkLifetime () {
		// Speed 0 freezes the animation while the Animator stays enabled.
		animator.speed = 0.0f;
		
		yield return new WaitForSeconds (startDelay);

		animator.speed = rotationSpeed;
		edgeCollider2D.enabled = true;
		animator.enabled = true;
		color.a = 1.0f;
		laserSprite.color = color;

		float lifetime = 0.0f;
		while (lifetime < startLifetime) {
			yield return null;
			
			lifetime += Time.deltaTime;
		}

		// A burst cut short here leaves alpha at 0.35, so the fade-out then starts from 0.35
		// instead of 1.
		if (firingCoroutine != null) {
			StopCoroutine (firingCoroutine);
			firingCoroutine = null;
		}
		
		edgeCollider2D.enabled = false;
		animator.enabled = true;
		
		laserSpriteFadeOutCoroutine = StartCoroutine (laserSpriteFadeOut());
	}
	
	IEnumerator laserSpriteFadeOut () {
		// Alpha drops by laserSpriteFadeOutSpeed per second, so a speed of 2 fades it from 1 to 0
		// in about half a second.
		while (laserSprite.color.a > 0) {
			yield return null;

			color.a -= laserSpriteFadeOutSpeed * Time.deltaTime;
			laserSprite.color = color;
		}
		
		laserSpriteFadeOutCoroutine = null;
	}
}
