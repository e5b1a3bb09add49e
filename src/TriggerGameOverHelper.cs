/*
 * Calls gameManager.endGame(false) whenever any 2D collider enters this object's trigger.
 */
using UnityEngine;

public class TriggerGameOverHelper : MonoBehaviour {
    [SerializeField]
    private GameManager gameManager;
    
    public void OnTriggerEnter2D() {
        gameManager.endGame(false);
    }
}
