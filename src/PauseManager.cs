using UnityEngine;

/// <summary>
/// The pause menu: the HUD's pause button pauses the game and shows its panel, whose buttons
/// resume the game and switch between the virtual stick and touch input. Keeps the menu's options
/// that the rest of the game reads.
/// </summary>
public class PauseManager : MonoBehaviour
{
    /// <summary>
    /// True while the player uses the virtual stick rather than touch input. On until the player
    /// turns it off; readers check it each time, since the option can change at any time.
    /// </summary>
    public static bool virtualStickActivationStatus = true;

    [SerializeField]
    private GameObject pausePanel;

    private float timeScaleBeforePause = 1f;

    /// <summary>
    /// Start runs after HudManager's Awake, so its instance is there to hand the click on.
    /// </summary>
    void Start()
    {
        HudManager.Instance.OnPauseButtonClick += Pause;
    }

    /// <summary>
    /// Stops time; the scale it had is kept for the resume, from the first pause only.
    /// </summary>
    private void Pause()
    {
        if (GameManager.GetGameplayState() != GameManager.GameplayState.PAUSE)
        {
            timeScaleBeforePause = Time.timeScale;
        }
        GameManager.Instance.StartPause();
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
        Debug.Log("[PauseManager] Paused.");
    }

    /// <summary>
    /// Back to the state and the time before the pause, with the touch controls the pause hid.
    /// </summary>
    public void ButtonResumeOnClick()
    {
        pausePanel.SetActive(false);
        Time.timeScale = timeScaleBeforePause;
        GameManager.Instance.StopPause();
        HudManager.Instance.SetActiveInputCanvas(true);
        Debug.Log("[PauseManager] Resumed.");
    }

    /// <summary>
    /// The HUD's stick, its buttons and its ready items follow the option at once.
    /// </summary>
    public void ButtonVirtualStickOnClick()
    {
        virtualStickActivationStatus = !virtualStickActivationStatus;
        HudManager.Instance.SetVirtualStickStatus(virtualStickActivationStatus);
        OneJoystickMoveListener.Instance.isVirtualStickActive(virtualStickActivationStatus);
        HudManager.Instance.RefreshCombatHud();
    }
}
