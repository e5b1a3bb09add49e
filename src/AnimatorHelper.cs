/*
 * Keeps a sibling Animator switched off until enableTime seconds after each enable, then turns it
 * on, and switches it off again whenever this component is disabled.
 */
using UnityEngine;
using System.Collections;

public class AnimatorHelper : MonoBehaviour {
	
	[Range(0.0f, 1.0f)]
	[SerializeField]
	float speed = 1.0f;
	
	[SerializeField]
	float enableTime;
	
	Animator animator;
	
	public void Awake () {
		animator = GetComponent<Animator> ();
		animator.enabled = false;
		// Speed is applied only once here, so changing the speed field after Awake has no effect
		// on the Animator.
		animator.speed = speed;
	}
	
	public void OnEnable () {
		StartCoroutine (enableAnimator ());
	}
	
	public void OnDisable () {
		animator.enabled = false;
	}
	
	IEnumerator enableAnimator () {
		yield return new WaitForSeconds (enableTime);

		animator.enabled = true;
	}
}
