/*
 * Shows a sequence of dialogue lines one at a time in a bubble that follows the current speaker's
 * head. ConfigureSimpleDialogue loads the lines and shows the first. Both the per-line timer in
 * Update and a permitted tap go through SkipToNextDialogue, which either shows the next line or
 * clears the bubble and sets dialoguesCompleted. LateUpdate repositions the bubble every frame
 * after the speakers have moved.
 */
using UnityEngine;
using Ui;

public class UIHudSimpleDialogueComponent : MonoBehaviour
{
	[SerializeField][Header("Dialogue Reference:")]
	private UIWidget simpleDialogueBackground;

	[SerializeField]
	private int simpleDialogueBackgroundOffsetX;
	
	[SerializeField]
	private int simpleDialogueBackgroundOffsetY;
	
	[SerializeField]
	private GameObject simpleDialogueText;

	[SerializeField]
	private Ui.UIHudWindow uiHudWindow;

    //Internal cache
    private UILabel simpleDialogueTextLabel;
    private Transform followTarget;
    private HudManager.DialogLineStruct[] dialogues; 
    private int currentDialogueIndex;
    private float currentDialogueTimer;
    private float currentDialogueDuration;
    private bool canSkip;
    private bool dialoguesCompleted;

    public bool DialoguesCompleted { get { return dialoguesCompleted; } }

    void Awake()
	{
        dialogues = null;
        currentDialogueIndex = 0;
        currentDialogueTimer = 0;
        currentDialogueDuration = 0.0f;
        canSkip = false;
        dialoguesCompleted = false;
    }

	void Start()
	{
		simpleDialogueTextLabel = simpleDialogueText.GetComponent<UILabel> ();
	}
	
	void Update ()
	{
		//Time check to skip to next dialogue
		if(dialogues != null && currentDialogueIndex < dialogues.Length)
		{
			// Each line's time is counted here. The advance happens on the first frame after the
			// timer reaches it, so a line with time 0 shows for one frame.
			if(currentDialogueTimer < currentDialogueDuration)
			{
				currentDialogueTimer += Time.deltaTime;
			}
			else
			{
				SkipToNextDialogue ();
			}
		}
	}

	void LateUpdate()
	{	
		if(followTarget != null)
		{
			// The head position is projected with the main camera into viewport space, then
			// converted back through the UI camera into HUD world space.
			Vector3 viewportPosition = Camera.main.WorldToViewportPoint(followTarget.position);
		    viewportPosition.z = 0;
            transform.position = UIManager.Instance.UiCamera.ViewportToWorldPoint (viewportPosition);
		}
	}

	public void ConfigureSimpleDialogue(HudManager.DialogLineStruct[] speechs, bool canSkipParam)
	{
		// The label is fetched again here so configuring works even if it is called before Start
		// has run.
		simpleDialogueTextLabel = simpleDialogueText.GetComponent<UILabel>();
		dialogues = speechs;
        canSkip = canSkipParam;
        currentDialogueIndex = 0;
        currentDialogueTimer = 0f;
        dialoguesCompleted = false;
        // speechs must be non-null and hold at least one entry, because index 0 is read here.
        currentDialogueDuration = dialogues[currentDialogueIndex].time;
        simpleDialogueBackground.enabled = true;

        //Update visuals
        UpdateDialogueVisuals (currentDialogueIndex);
	}

    private void UpdateDialogueVisuals(int newIndex)
    {
        simpleDialogueTextLabel.text = dialogues[newIndex].text;
        // Each line switches followTarget to its owner's HeadPivot, so the bubble jumps to whoever
        // is speaking.
        followTarget = dialogues[newIndex].owner.HeadPivot;
        // The background is sized to the label's current size plus the serialized padding.
        simpleDialogueBackground.width = simpleDialogueTextLabel.width + simpleDialogueBackgroundOffsetX;
        simpleDialogueBackground.height = simpleDialogueTextLabel.height + simpleDialogueBackgroundOffsetY;
        
        //Ensure that the collider of the background deaial will follow the size of this background (If it have one attached)
        BoxCollider dialogueBoxCollider = simpleDialogueBackground.GetComponent<BoxCollider>();
        if(dialogueBoxCollider != null)
        {
            // The tap collider is wider and much taller than the bubble: a 200×40 background gets
            // a 230×120 collider.
            dialogueBoxCollider.size = new Vector3(simpleDialogueBackground.width*1.15f, simpleDialogueBackground.height*3, 1f);
        }
        else
        {
            Debug.LogError("[UIHudSimpleDialogueComponent] Could not get BoxCollider from background sprite object of simple Dialogue!", this);
        }
    }

    private void ClearDialogueVisuals()
    {
        simpleDialogueTextLabel.text = string.Empty;
        simpleDialogueBackground.enabled = false;
    }

    public bool IsAtLastDialogueLine()
    {
        // This is true only while the final entry is showing. After the last skip the index equals
        // Length, so it returns false again.
        return dialogues != null && currentDialogueIndex == dialogues.Length - 1;
    }

    public void OnTapToSkipToNextDialogue()
    {
        // Taps are ignored when skipping was disabled for this sequence or the game is paused. The
        // timed advance in Update has no such check.
        if (canSkip && GameManager.GetGameplayState() != GameManager.GameplayState.PAUSE)
        {
            SkipToNextDialogue();
        }
    }

    public void SkipToNextDialogue()
    {
        if (dialogues != null)
        {
            // Skipping past the end keeps raising the index beyond Length. The guard below still
            // routes every such call to the completed branch.
            currentDialogueIndex++;
            currentDialogueTimer = 0f;

            if(currentDialogueIndex < dialogues.Length)
            {
                //Update current dialogue time
                currentDialogueDuration = dialogues[currentDialogueIndex].time;
                dialoguesCompleted = false;

                //Puse visual changes
                UpdateDialogueVisuals(currentDialogueIndex);
            }
            else
            {
                dialoguesCompleted = true;
                ClearDialogueVisuals();
            }
        }
        else
        {
            Debug.LogError("[UIHudSimpleDialogueComponent] dialogues is null while trying to skip to next dialogue line!", this);
            // Completion is reported even when nothing was loaded.
            dialoguesCompleted = true;
        }
    }

	public bool IsFinished()
	{
		// Unlike DialoguesCompleted, this is already true before any dialogue is configured,
		// because dialogues starts null.
		return dialogues == null || !(currentDialogueIndex < dialogues.Length);
	}
}
