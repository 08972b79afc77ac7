using UnityEngine;
using Ui;

/// <summary>
/// Single scene instance that opens the offer window when the player taps the HUD's offer popup
/// button.
/// </summary>
public class OfferManager : MonoBehaviour
{
    public static OfferManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static OfferManager instance;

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
            Debug.LogError("[OfferManager] " + "OfferManager has multiple instances and it should have only one.", this);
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
    /// Opens the offer window through the UIManager. When no scene registers that window, the
    /// UIManager logs an error and nothing opens.
    /// </summary>
    public void ShowOfferWindow()
    {
        if (UIManager.Instance != null)
        {
            UIManager.Instance.ShowWindow(UIEnumIdentifier.UIOfferWindow);
        }
        else
        {
            Debug.LogError("[OfferManager] There is no UIManager to show the offer window.", this);
        }
    }
}
