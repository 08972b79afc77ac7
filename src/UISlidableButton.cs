using System;
using UnityEngine;

/// <summary>
/// HUD button whose options slide out when it is tapped, such as the ready items or the ki powers.
/// Tapping an option that is on and not cooling down confirms it: its cooldown starts, the options
/// slide back and OnOptionConfirmed reports the option's index. With optionsAlwaysOpen the options
/// stay out and no main button is needed, as in the fixed ready items layout.
/// </summary>
public class UISlidableButton : MonoBehaviour
{
    /// <summary>
    /// The widgets of one option. The button's GameObject is shown while the option is on; the
    /// quantity label and the cooldown widget may be left empty.
    /// </summary>
    [Serializable]
    private class SlidableOption
    {
        public UIButton button;
        public UISprite iconSprite;
        public UILabel quantityLabel;
        public UIWidget cooldownWidget;
    }

    [Header("Slide:")]
    [SerializeField]
    private UIButton mainButton;
    /// <summary>
    /// Moves the options out (forward) and back in (reverse). Its "from" is the closed place.
    /// </summary>
    [SerializeField]
    private TweenPosition optionsSlideTween;
    [SerializeField]
    private bool optionsAlwaysOpen;

    [Header("Options:")]
    [SerializeField]
    private SlidableOption[] options;
    /// <summary>
    /// Seconds an option stays unusable after it is confirmed.
    /// </summary>
    [SerializeField]
    private float cooldownTime = 1.5f;

    #region Callbacks
    public Action<int> OnOptionConfirmed;
    /// <summary>
    /// Called once when the last running cooldown ends, so no option is cooling down any more.
    /// </summary>
    public Action OnCooldownOverForAllOptions;
    #endregion

    /// <summary>
    /// Cooldowns are kept as end times rather than timers, so they run out on time even while the
    /// button is hidden. The end-of-cooldown call then comes on the first update after it shows
    /// again.
    /// </summary>
    private float[] cooldownEndTimes;
    private bool[] optionsOn;
    private bool isCooldownRunning;
    private bool isInputEnabled = true;
    private bool areOptionsOpen;
    private bool initialized;

    public int OptionsQuantity
    {
        get { return options.Length; }
    }

    void Awake()
    {
        Initialize();
    }

    void Update()
    {
        if (isCooldownRunning)
        {
            bool anyInCooldown = false;
            for (int i = 0; i < options.Length; i++)
            {
                if (IsOptionInCooldown(i))
                {
                    anyInCooldown = true;
                    // The cooldown widget fades from full alpha to nothing as the cooldown runs
                    // out.
                    if (options[i].cooldownWidget != null)
                    {
                        options[i].cooldownWidget.alpha = (cooldownEndTimes[i] - Time.time) / cooldownTime;
                    }
                }
                else
                {
                    SetCooldownWidgetActive(i, false);
                }
            }

            if (!anyInCooldown)
            {
                isCooldownRunning = false;
                if (OnCooldownOverForAllOptions != null)
                {
                    OnCooldownOverForAllOptions();
                }
            }
        }
    }

    /// <summary>
    /// Runs once, from Awake or from the first call from outside, whichever comes first: the HUD
    /// sets up options while the button may still be inactive and not yet awake. Options keep the
    /// on or off state they were saved with until they are turned on or off.
    /// </summary>
    private void Initialize()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;

        cooldownEndTimes = new float[options.Length];
        optionsOn = new bool[options.Length];
        for (int i = 0; i < options.Length; i++)
        {
            // Each option's click passes its own index; the copy keeps the value of this pass.
            int index = i;
            EventDelegate.Add(options[i].button.onClick, delegate { OnOptionClick(index); });
            optionsOn[i] = options[i].button.gameObject.activeSelf;
            SetCooldownWidgetActive(i, false);
        }

        if (mainButton != null)
        {
            EventDelegate.Add(mainButton.onClick, OnMainButtonClick);
        }

        // Closed at the start, with the slide put at its closed place.
        areOptionsOpen = optionsAlwaysOpen;
        if (!optionsAlwaysOpen && optionsSlideTween != null)
        {
            optionsSlideTween.ResetToBeginning();
            optionsSlideTween.enabled = false;
        }
    }

    #region Options Api
    /// <summary>
    /// Shows the sprite from the atlas and the quantity. A quantity of zero or less hides the
    /// quantity label.
    /// </summary>
    public void SetupOption(int index, UIAtlas atlas, string spriteName, int quantity)
    {
        Initialize();
        options[index].iconSprite.atlas = atlas;
        options[index].iconSprite.spriteName = spriteName;
        if (options[index].quantityLabel != null)
        {
            options[index].quantityLabel.text = quantity.ToString();
            options[index].quantityLabel.gameObject.SetActive(quantity > 0);
        }
    }

    /// <summary>
    /// Shows the sprite from the atlas the option's sprite already uses, with no quantity.
    /// </summary>
    public void SetupOption(int index, string spriteName)
    {
        Initialize();
        options[index].iconSprite.spriteName = spriteName;
        if (options[index].quantityLabel != null)
        {
            options[index].quantityLabel.gameObject.SetActive(false);
        }
    }

    public void TurnOnOption(int index)
    {
        Initialize();
        optionsOn[index] = true;
        options[index].button.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the option. A cooldown it has keeps running and still counts for
    /// OnCooldownOverForAllOptions.
    /// </summary>
    public void TurnOffOption(int index)
    {
        Initialize();
        optionsOn[index] = false;
        options[index].button.gameObject.SetActive(false);
    }

    public bool IsOptionInCooldown(int index)
    {
        Initialize();
        return Time.time < cooldownEndTimes[index];
    }
    #endregion

    #region Input Api
    /// <summary>
    /// Taps are ignored until EnableInput. Open options slide back.
    /// </summary>
    public void DisableInput()
    {
        Initialize();
        isInputEnabled = false;
        SetOptionsOpen(false);
    }

    public void EnableInput()
    {
        Initialize();
        isInputEnabled = true;
    }
    #endregion

    #region Button Events
    /// <summary>
    /// Opens the options when they are closed and closes them when they are open.
    /// </summary>
    private void OnMainButtonClick()
    {
        if (isInputEnabled && !optionsAlwaysOpen)
        {
            SetOptionsOpen(!areOptionsOpen);
        }
    }

    /// <summary>
    /// The cooldown starts before OnOptionConfirmed is called, so a listener that updates the
    /// options already finds this one cooling down.
    /// </summary>
    private void OnOptionClick(int index)
    {
        if (!isInputEnabled || !areOptionsOpen || !optionsOn[index] || IsOptionInCooldown(index))
        {
            return;
        }

        cooldownEndTimes[index] = Time.time + cooldownTime;
        isCooldownRunning = true;
        SetCooldownWidgetActive(index, true);
        SetOptionsOpen(false);

        if (OnOptionConfirmed != null)
        {
            OnOptionConfirmed(index);
        }
    }
    #endregion

    /// <summary>
    /// Slides the options from where they are now, so a change of mind mid-slide turns them back.
    /// Options that are always open do not move.
    /// </summary>
    private void SetOptionsOpen(bool open)
    {
        if (optionsAlwaysOpen || open == areOptionsOpen)
        {
            return;
        }
        areOptionsOpen = open;
        if (optionsSlideTween != null)
        {
            if (open)
            {
                optionsSlideTween.PlayForward();
            }
            else
            {
                optionsSlideTween.PlayReverse();
            }
        }
    }

    private void SetCooldownWidgetActive(int index, bool active)
    {
        if (options[index].cooldownWidget != null)
        {
            options[index].cooldownWidget.alpha = 1f;
            options[index].cooldownWidget.gameObject.SetActive(active);
        }
    }
}
