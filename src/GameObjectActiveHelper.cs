/*
 * Switches activeTarget on activeTime seconds after this object is enabled, and off again when
 * this object is disabled.
 */
using UnityEngine;
using System.Collections;

public class GameObjectActiveHelper : MonoBehaviour {

	[SerializeField]
	GameObject activeTarget;

	[SerializeField]
	float activeTime;

	public void OnEnable () {
		StartCoroutine (active ());
	}

	public void OnDisable () {
		activeTarget.SetActive (false);
	}

	IEnumerator active () {
		yield return new WaitForSeconds (activeTime);

		activeTarget.SetActive (true);
	}
}
