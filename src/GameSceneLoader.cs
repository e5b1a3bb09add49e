/*
 * Loads the scene named "GameScene" gameSceneLoadDelay seconds after this object starts, replacing
 * the current scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneLoader : MonoBehaviour {

	[SerializeField]
	float gameSceneLoadDelay;
	
	public void Start () {
		StartCoroutine (loadGameScene ());
	}

	IEnumerator loadGameScene () {
		yield return new WaitForSeconds (gameSceneLoadDelay);
		
		SceneManager.LoadScene ("GameScene");
	}
}
