/*
 * Draws a frame-time and frames-per-second readout near the top-left corner, smoothed over recent
 * frames.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	float deltaTime = 0.0f;

	void Update () {
		// Exponential moving average: each frame moves the estimate 10% toward the latest frame
		// time, so 0.020 with a 0.016 frame becomes 0.0196.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI () {
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle ();
		
		Rect rect = new Rect (0, 30, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// Text height is 2% of screen height using integer division, so a 1920-pixel-tall screen
		// gives 38.
		style.fontSize = h * 2 / 100;
		style.normal.textColor = Color.white;
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
