using UnityEngine;

public class UIHudFps : MonoBehaviour
{
	// Attach this to a UILabel to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	[SerializeField]
	private float updateInterval = 0.5f;

	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private UILabel fpsLabel;
	
	void Start()
	{
		fpsLabel = GetComponent<UILabel>();
		if (fpsLabel != null)
		{
			timeleft = updateInterval;
		}
		else
		{
			Debug.Log("[UIHudFps] UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			timeleft = 0.0f;
			return;
		}
	}
	
	void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		// One over the unscaled frame time gives this frame's rate, so a partial frame still counts
		// proportionally, and a paused game (timeScale 0) still counts its frames.
		accum += 1.0f/Time.unscaledDeltaTime;
		++frames;
		
		if (timeleft <= 0.0)
		{
			// frames is at least 1 here because it is incremented before this check.
			float fps = accum/frames;
			string format = string.Format("{0:F2} FPS", fps);
			fpsLabel.text = format;
			
			// Red below 10 FPS, yellow below 30, green otherwise.
			if (fps < 10)
				fpsLabel.color = Color.red;
			else if (fps < 30)
				fpsLabel.color = Color.yellow;
			else
				fpsLabel.color = Color.green;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
