using UnityEngine;

/// <summary>
/// Dialogue box across the HUD for longer conversations. It shows one line at a time, with the
/// speaker's frame on the line's side, and moves on when it is advanced from outside or, when
/// allowed, by a tap on it. After the last line it hides itself and reports that it is done.
/// </summary>
public class UIHudExtendedDialogueComponent : MonoBehaviour
{
    [Header("References:")]
    [SerializeField]
    private UILabel dialogueTextLabel;
    [SerializeField]
    private GameObject leftSpeakerContainer;
    [SerializeField]
    private GameObject rightSpeakerContainer;
    /// <summary>
    /// Shown only while a tap can advance the dialogue.
    /// </summary>
    [SerializeField]
    private GameObject tapToContinueIcon;

    private HudManager.DialogLineStruct[] dialogues;
    private int currentDialogueIndex;
    private bool canAdvanceWithTap;

    /// <summary>
    /// Starts the lines from the first one. A null or empty array leaves the dialogue done at once.
    /// Each line stays until it is advanced; its time is left to the caller, which advances it.
    /// </summary>
    public void ConfigureExtendedDialogue(HudManager.DialogLineStruct[] speechs, bool canAdvanceWithTapParam)
    {
        dialogues = speechs;
        canAdvanceWithTap = canAdvanceWithTapParam;
        currentDialogueIndex = 0;
        tapToContinueIcon.SetActive(canAdvanceWithTap);

        if (IsDone())
        {
            CloseDialogue();
        }
        else
        {
            UpdateDialogueVisuals(currentDialogueIndex);
        }
    }

    /// <summary>
    /// Shows the next line, or closes the box after the last one. Does nothing once done.
    /// </summary>
    public void AdvanceExtendedDialog()
    {
        if (IsDone())
        {
            return;
        }

        currentDialogueIndex++;
        if (currentDialogueIndex < dialogues.Length)
        {
            UpdateDialogueVisuals(currentDialogueIndex);
        }
        else
        {
            CloseDialogue();
        }
    }

    /// <summary>
    /// Also true when no dialogue was ever configured.
    /// </summary>
    public bool IsDone()
    {
        return dialogues == null || currentDialogueIndex >= dialogues.Length;
    }

    /// <summary>
    /// Sent by the UI camera when the box is tapped.
    /// </summary>
    private void OnClick()
    {
        if (canAdvanceWithTap)
        {
            AdvanceExtendedDialog();
        }
    }

    /// <summary>
    /// The frame on the line's side is shown and the other one hidden; any side other than
    /// LEFT_SIDE counts as the right one.
    /// </summary>
    private void UpdateDialogueVisuals(int index)
    {
        dialogueTextLabel.text = dialogues[index].text;
        bool isLeftSide = dialogues[index].side == HudManager.DialogLineStruct.LEFT_SIDE;
        leftSpeakerContainer.SetActive(isLeftSide);
        rightSpeakerContainer.SetActive(!isLeftSide);
    }

    /// <summary>
    /// The virtual joysticks that the dialogue hid come back, unless the player plays without
    /// them.
    /// </summary>
    private void CloseDialogue()
    {
        dialogueTextLabel.text = string.Empty;
        gameObject.SetActive(false);
        if (InputManager.Instance.VirtualJoysticksOn)
        {
            InputManager.Instance.TurnVirtualJoysticksOn(true);
        }
    }
}
