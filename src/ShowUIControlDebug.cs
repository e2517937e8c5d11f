/*
 * Draws an IMGUI frame-rate label, refreshing its text about every two seconds.
 */
using UnityEngine;

public class ShowUIControlDebug : MonoBehaviour {
	
	const float fpsDelay = 2;
	
	float fpsCounter = fpsDelay;
	string fpsStr = string.Empty;
	
	Rect fpsRect;
	GUIStyle fpsStyle;

	void OnGUI()
	{
		// Unscaled time keeps the counter moving while paused.
		float timeTick = (Time.timeScale > 0) ? Time.deltaTime : Time.unscaledDeltaTime;

		fpsCounter += timeTick;
		// Show fps every 2 seconds
		if (fpsCounter > fpsDelay)
		{
			if (fpsStyle == null)
			{
				fpsRect = new Rect(30, 0.3f * Screen.height, 80, 40);
				fpsStyle = new GUIStyle();
				fpsStyle.fontStyle = FontStyle.Bold;
				fpsStyle.fontSize = 32;
				fpsStyle.normal.textColor = Color.yellow;
			}
			
			// Rate from a single tick, e.g. 0.02 s gives 50; the next line zeroes the counter.
			fpsStr = ((int)(1 / timeTick)).ToStringLookup();
			fpsCounter -= fpsCounter;
		}
		
		GUI.Label(fpsRect, fpsStr, fpsStyle);
	}
}
