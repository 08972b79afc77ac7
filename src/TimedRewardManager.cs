using UnityEngine;
using Ui;

/// <summary>
/// Single scene instance that opens the timed reward window when the player taps the HUD's timed
/// reward button.
/// </summary>
public class TimedRewardManager : MonoBehaviour
{
    public static TimedRewardManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static TimedRewardManager instance;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[TimedRewardManager] " + "TimedRewardManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it, so a duplicate being
    /// destroyed does not unset the real one.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Opens the timed reward window through the UIManager. When no scene registers that window,
    /// the UIManager logs an error and nothing opens.
    /// </summary>
    public void ShowTimedRewardWindow()
    {
        if (UIManager.Instance != null)
        {
            UIManager.Instance.ShowWindow(UIEnumIdentifier.UITimedRewardWindow);
        }
        else
        {
            Debug.LogError("[TimedRewardManager] There is no UIManager to show the timed reward window.", this);
        }
    }
}
