/*
 * Shows one line of extended dialogue for a character and completes the GameAction when it ends. A
 * skippable line is checked frame by frame and ends early if the HUD stops playing it. An
 * unskippable line waits the full time. When the timer runs out, either path advances the dialogue
 * itself.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("GameActions/CustomAction/PlayExtendedDialog")]
[RequireComponent(typeof(GameAction))]
public class PlayExtendedDialogGameAction : MonoBehaviour
{
    [SerializeField]
    private bool canBeSkipped = true;

    public bool CanBeSkipped
    {
        get { return canBeSkipped; }
        set { canBeSkipped = value; }
    }

    [SerializeField]
    private CharacterComponent targetCharacter;

    [SerializeField, Multiline(4)]
    private string text;

    [SerializeField]
    private float time;

    [SerializeField, Range(0.0f, 1.0f)]
    private byte side;

    private float timeCounter;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
        timeCounter = 0;
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        // Reset on every activation so a reused action gets its full time again.
        timeCounter = 0;
        StartCoroutine(CoroutinePlayExtendedDialog());
    }

    private IEnumerator CoroutinePlayExtendedDialog()
    {
        HudManager.DialogLineStruct[] dialogLines = new HudManager.DialogLineStruct[1];
        dialogLines[0] = new HudManager.DialogLineStruct
        {
            owner = targetCharacter,
            text = text,
            time = time,
            side = side
        };

        if (CanBeSkipped)
        {
            HudManager.Instance.PlayExtendedDialog(dialogLines, true);
            // For example, time 2 with 0.6 s frames gives 0.6, 1.2, 1.8 and then 2.4. That last
            // step goes past 2, advances the dialogue, and the next check ends the loop. If the
            // HUD stops first, the loop ends without advancing.
            while ((timeCounter < time) && HudManager.Instance.IsPlayingExtendedDialogue())
            {
                timeCounter += Time.deltaTime;

                if (timeCounter > time)
                {
                    HudManager.Instance.AdvanceExtendedDialog();
                }

                yield return new WaitForEndOfFrame();
            }

            gameAction.Done();
        }
        else
        {
            HudManager.Instance.PlayExtendedDialog(dialogLines, false);

            // The unskippable line holds for the full time, in scaled seconds, before advancing.
            yield return new WaitForSeconds(time);

            HudManager.Instance.AdvanceExtendedDialog();

            gameAction.Done();
        }
    }
}
