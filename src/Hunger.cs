/*
 * Copies whether this component is enabled into the static Play flag, which Player reads.
 */
using UnityEngine;

public class Hunger : MonoBehaviour {

    public static bool Play { get; private set; }

    public void Awake() {
        Play = false;
    }

    public void OnEnable() {
        Play = true;
    }

    public void OnDisable() {
        Play = false;
    }
}
