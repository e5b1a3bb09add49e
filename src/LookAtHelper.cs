/*
 * Turns this object to face target in the 2D plane once on each enable, and resets its rotation on
 * disable.
 */
using UnityEngine;

public class LookAtHelper : MonoBehaviour {

	[SerializeField]
	Transform target;

	public void OnEnable () {
		float diffY = target.position.y - transform.position.y;
		float diffX = target.position.x - transform.position.x;
		float angle = Mathf.Atan2 (diffY, diffX) * Mathf.Rad2Deg;
		
		// Rotate adds to the current angle, and the reset in OnDisable lets each enable start from
		// zero; a target equally far up and right gives 45 degrees.
		transform.Rotate (0f, 0f, angle);
	}

	public void OnDisable () {
		transform.rotation = Quaternion.identity;
	}
}
