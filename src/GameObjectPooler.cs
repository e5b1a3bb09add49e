/*
 * Creates pooledAmount inactive copies of pooledObject under this transform in advance and hands
 * out the first copy that is not active in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPooler : MonoBehaviour {

	[SerializeField]
	GameObject pooledObject;

	List<GameObject> pooledObjects;

	[SerializeField]
	int pooledAmount = 10;

	[SerializeField]
	bool willGrow = true;

	void Awake () {
		pooledObjects = new List<GameObject> ();

		for (int i = 0; i < pooledAmount; i++) {
			GameObject obj = Instantiate (pooledObject);
			obj.SetActive (false);
			obj.transform.SetParent (transform);
			obj.transform.localScale = Vector3.one;
			pooledObjects.Add (obj);
		}
	}

	/// <summary>
	/// The returned object is still inactive; the caller activates it, and it becomes available
	/// again once deactivated. If every copy is active, a new one is added when willGrow is set;
	/// otherwise null is returned.
	/// </summary>
	public GameObject GetPooledObject () {
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeInHierarchy) {
				return pooledObjects [i];
			}
		}

		if (willGrow) {
			GameObject obj = Instantiate (pooledObject);
			obj.SetActive (false);
			obj.transform.SetParent (transform);
			obj.transform.localScale = Vector3.one;
			pooledObjects.Add (obj);
			return obj;
		}

		return null;
	}
}
