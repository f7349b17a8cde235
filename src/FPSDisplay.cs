using UnityEngine;


public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	
	void Update()
	{
		// Exponential moving average: each frame moves the estimate 10% toward the latest frame
		// time, so the readout changes smoothly instead of flickering.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	
	void OnGUI()
	{
		// Screen resolution
		int w = Screen.width;
		int h = Screen.height;
		
		// Sets up the style and rect of the text on screen
		GUIStyle style = new GUIStyle();
		// Text height is 2% of screen height, so at 1080 pixels high the label is 21 pixels tall
		// (integer division).
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);

		// Displaying the FPS
		float ms = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
		GUI.Label(rect, text, style);
	}
}
