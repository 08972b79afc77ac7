/*
 * Shows one simple dialogue line for a character and waits until it completes or its time runs
 * out. It then destroys the dialogue UI and completes the GameAction. The HUD returns the dialogue
 * component, which this coroutine polls and then destroys.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/PlaySimpleDialogGameAction")]
public class PlaySimpleDialogGameAction : MonoBehaviour
{
    [SerializeField]
    private CharacterComponent targetCharacter;
    [SerializeField, Multiline(4)]
    private string text;
    [SerializeField]
    private float time;
    /// <summary>
    /// Passed to PlaySimpleDialog; the timeout below applies whether or not skipping is allowed.
    /// </summary>
    [SerializeField]
    private bool canSkip;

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
        timeCounter = 0;
        StartCoroutine(CoroutinePlaySimpleDialog());
    }

    private IEnumerator CoroutinePlaySimpleDialog()
    {
        HudManager.DialogLineStruct[] dialogLines = new HudManager.DialogLineStruct[1];
        dialogLines[0] = new HudManager.DialogLineStruct
        {
            owner = targetCharacter,
            text = text,
            time = time
        };

        UIHudSimpleDialogueComponent uiSimpleDialog = HudManager.Instance.PlaySimpleDialog(dialogLines, canSkip);
        // Stops at the timeout or when the dialogue reports completion.
        while ((timeCounter < time) && !uiSimpleDialog.DialoguesCompleted)
        {
            timeCounter += Time.deltaTime;
            // Checks once per frame; a time of zero or less skips the loop and removes the
            // dialogue at once.
            yield return null;
        }

        Destroy(uiSimpleDialog.gameObject);

        gameAction.Done();
    }
}
