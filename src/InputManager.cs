using UnityEngine;

/// <summary>
/// Shows and hides the on-screen virtual joysticks and buttons, for the windows that cover them.
/// Whether the player uses them at all is the pause menu's virtual stick option.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static InputManager instance;

    /// <summary>
    /// The objects of the virtual joysticks and their buttons, switched together.
    /// </summary>
    [SerializeField]
    private GameObject[] virtualJoysticks;

    /// <summary>
    /// True when the player plays with the virtual stick (PauseManager's option), whether or not
    /// the joysticks are shown at this moment.
    /// </summary>
    public bool VirtualJoysticksOn
    {
        get
        {
            return PauseManager.virtualStickActivationStatus;
        }
    }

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
            Debug.LogError("[InputManager] " + "InputManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows or hides every virtual joystick object; it does not change the player's option, so
    /// callers check VirtualJoysticksOn before showing them. Empty slots are skipped.
    /// </summary>
    public void TurnVirtualJoysticksOn(bool on)
    {
        for (int i = 0; i < virtualJoysticks.Length; i++)
        {
            if (virtualJoysticks[i] != null)
            {
                virtualJoysticks[i].SetActive(on);
            }
        }
    }
}
