/*
 * Shows an averaged frame rate on a UILabel or GUIText on the same object. Update adds up
 * per-frame rates and counts frames until updateInterval seconds of unscaled time have passed. It
 * then writes the average with two decimals, colours the text green, yellow or red, and resets the
 * counters. Start disables the component if neither text component exists. When both exist, the
 * GUIText is the one updated.
 */
using UnityEngine;

public class HUDFPS_Bushido : MonoBehaviour
{
    public float updateInterval = 1.0f;

    private float accum = 0.0f;
    private int frames = 0;
    /// <summary>
    /// Seconds left in the current interval. It is set from updateInterval in Start and again after
    /// each report.
    /// </summary>
    private float timeleft;

    private UILabel uiLabel;
    private GUIText ownGUIText;
    // Use this for initialization
    void Start()
    {
        uiLabel = GetComponent<UILabel>();
        ownGUIText = GetComponent<GUIText>();

        if (ownGUIText == null && uiLabel == null)
        {
            enabled = false;
            Debug.LogWarning("[HUDFPS_Bushido] No UILabel or GUIText component found.", this);
        }
        else
        {
            timeleft = updateInterval;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.unscaledDeltaTime;
        // Sums per-frame FPS from the unscaled frame time, so a slowed or paused game (timeScale
        // 0) still reads the frames it draws.
        accum += 1.0f / Time.unscaledDeltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            // This averages the per-frame rates rather than dividing frames by elapsed time. For
            // example, frames of 0.01 s and 0.03 s give (100 + 33.33) / 2 = 66.67 FPS.
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            if (ownGUIText != null)
            {
                ownGUIText.text = format;
            }
            else
            {
                uiLabel.text = format;
            }

            // Below 10 is red, 10 up to just under 30 is yellow, and 30 or more is green.
            if (fps < 30 && fps >= 10)
            {
                if (ownGUIText != null)
                {
                    ownGUIText.material.color = Color.yellow;
                }
                else
                {
                    uiLabel.color = Color.yellow;
                }
            }
            else if (fps < 10)
            {
                if (ownGUIText != null)
                {
                    ownGUIText.material.color = Color.red;
                }
                else
                {
                    uiLabel.color = Color.red;
                }
            }
            else
            {
                if (ownGUIText != null)
                {
                    ownGUIText.material.color = Color.green;
                }
                else
                {
                    uiLabel.color = Color.green;
                }
            }

            // Any overshoot past zero is dropped, so each interval starts from the full
            // updateInterval.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
