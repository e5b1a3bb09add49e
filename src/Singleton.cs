using UnityEngine;

/// <summary>
/// Base of the scene managers. Instance finds the live T in the loaded scene and keeps it until that
/// object is destroyed, when the next call finds the one in the scene loaded then.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
			}
			return instance;
		}
	}
}
