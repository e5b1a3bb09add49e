/*
 * Shakes the main camera for shakeDuration seconds after a startDelay, each time this component is
 * enabled. When the shake ends or the component is disabled mid-shake, it puts the camera back at
 * the local position it had at Awake.
 */
using System.Collections;
using UnityEngine;

public class CameraShakeHelper : MonoBehaviour {

	[SerializeField]
	float startDelay;
	
	[SerializeField]
	float shakeDuration;
	
	[SerializeField]
	float shakeAmount;

	Transform cameraTransform;
	Coroutine shakeCameraCoroutine;

	Vector3 cameraOriginalPosition = Vector3.zero;
	
	public void Awake () {
		cameraTransform = Camera.main.transform;
		// The rest position is captured only once, so the camera should not be moved somewhere
		// else between Awake and a shake.
		cameraOriginalPosition = cameraTransform.localPosition;
	}

	public void OnEnable () {
		// Cancels any shake still running, so only one coroutine ever drives the camera.
		if (shakeCameraCoroutine != null) {
			StopCoroutine (shakeCameraCoroutine);
			shakeCameraCoroutine = null;
		}

		shakeCameraCoroutine = StartCoroutine (shakeCamera ());
	}

	public void OnDisable () {
		if (shakeCameraCoroutine != null) {
			StopCoroutine (shakeCameraCoroutine);
			shakeCameraCoroutine = null;
			
			cameraTransform.localPosition = cameraOriginalPosition;
		}
	}

	IEnumerator shakeCamera () {
		yield return new WaitForSeconds (startDelay);
		
		float duration = shakeDuration;
		while(duration > 0) {
			yield return null;

			// The offset is a random point inside a circle of radius shakeAmount in x and y only,
			// and it is drawn again every frame.
			cameraTransform.localPosition = cameraOriginalPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
			duration -= Time.deltaTime;
		}
		
		cameraTransform.localPosition = cameraOriginalPosition;
		shakeCameraCoroutine = null;
	}
}
