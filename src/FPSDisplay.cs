/*
 * Draws a smoothed frame-time and frames-per-second readout at the top of the screen, though the
 * object deactivates itself on start.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
    float deltaTime = 0.0f;

    private void Start() {
        gameObject.SetActive(false);
    }

    void Update () {
		// Exponential moving average: each frame moves the estimate 10% of the way toward the
		// latest frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperCenter;
        // Font size is 4% of screen height, so 48 px at 1200 px high, and the label strip is 2%
        // high.
        style.fontSize = h * 2 / 50;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        if (fps > 30)
            style.normal.textColor = Color.green;
        else
            style.normal.textColor = Color.red;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
