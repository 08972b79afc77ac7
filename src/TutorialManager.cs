using System;
using UnityEngine;

/// <summary>
/// Single scene instance that shows the tutorials on the HUD: a gesture over its target, and the
/// side tutorials, whose steps are shown one at a time in the side panel.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum GesturesEnum
    {
        Tap
    }

    public enum TutorialID
    {
        Combat
    }

    [Serializable]
    private struct GestureInspectorStruct
    {
        public GesturesEnum id;
        public TutorialGesture prefab;
    }

    [Serializable]
    private struct SideTutorialStepStruct
    {
        public string text;
        public string spriteName;
    }

    /// <summary>
    /// A side tutorial covers one half of the HUD, so the combat buttons of that half are hidden
    /// while it shows.
    /// </summary>
    [Serializable]
    private class SideTutorialInspectorData
    {
        public TutorialID id;
        public bool onRightSide;
        public SideTutorialStepStruct[] steps;
    }

    private static TutorialManager instance;

    [Header("Gestures")]
    [SerializeField] private GestureInspectorStruct[] gesturesSetup;
    [SerializeField] private Transform gesturesContainer;

    [Header("Side Tutorials")]
    [SerializeField] private SideTutorialInspectorData[] sideTutorials;
    [SerializeField] private GameObject sideTutorialContainer;
    [SerializeField] private UILabel sideTutorialTextLabel;
    [SerializeField] private UISprite sideTutorialImage;
    [SerializeField] private GameObject sideTutorialSkipButton;

    private SideTutorialInspectorData currentSideTutorial;
    private int currentSideTutorialStep;

    public Action OnGestureFinished;

    public static TutorialManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            sideTutorialContainer.SetActive(false);
        }
        else
        {
            Debug.LogError("[TutorialManager] TutorialManager has multiple instances and it should have only one.", this);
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
    /// Puts a copy of the gesture's prefab over the target and plays it; once it has played, it fades
    /// out and is destroyed, and only then is OnGestureFinished raised.
    /// </summary>
    public void ShowGesture(GesturesEnum gestureType, Transform target)
    {
        TutorialGesture prefab = Array.Find(gesturesSetup, element => element.id == gestureType).prefab;
        if (prefab == null)
        {
            Debug.LogError("[TutorialManager] There is no gesture " + gestureType + ".", this);
            return;
        }

        TutorialGesture gesture = Instantiate(prefab, gesturesContainer);
        gesture.OnFinishedPlay = () => gesture.CloseGesture(true);
        gesture.OutsideOnFadeOutFinished = () => this.GestureOnFadeOutFinished(gestureType);
        Debug.Log("[TutorialManager] Gesture " + gestureType + " shown on " + target.name);
        gesture.ShowGesture(target);
    }

    private void GestureOnFadeOutFinished(GesturesEnum gestureType)
    {
        Debug.Log("[TutorialManager] Gesture " + gestureType + " finished");
        if (OnGestureFinished != null)
        {
            OnGestureFinished();
        }
    }

    /// <summary>
    /// Opens the side panel on the tutorial's first step, in place of any side tutorial showing. The
    /// skip button shows only when the tutorial can be skipped.
    /// </summary>
    public void ShowSideTutorial(TutorialID tutorialID, bool canSkip)
    {
        currentSideTutorial = Array.Find(sideTutorials, element => element.id == tutorialID);
        if (currentSideTutorial == null)
        {
            Debug.LogError("[TutorialManager] There is no side tutorial " + tutorialID + ".", this);
            return;
        }

        currentSideTutorialStep = 0;
        sideTutorialSkipButton.SetActive(canSkip);
        sideTutorialContainer.SetActive(true);
        SetSideTutorialOnHud(currentSideTutorial.onRightSide, !currentSideTutorial.onRightSide);
        ShowSideTutorialStep();
    }

    /// <summary>
    /// Goes to the next step of the side tutorial showing; after its last step the panel closes.
    /// </summary>
    public void OnSideTutorialNextButtonClick()
    {
        if (currentSideTutorial == null)
        {
            return;
        }

        currentSideTutorialStep++;
        if (currentSideTutorialStep < currentSideTutorial.steps.Length)
        {
            ShowSideTutorialStep();
        }
        else
        {
            CloseSideTutorial();
        }
    }

    public void OnSideTutorialSkipButtonClick()
    {
        if (currentSideTutorial != null)
        {
            CloseSideTutorial();
        }
    }

    private void ShowSideTutorialStep()
    {
        SideTutorialStepStruct step = currentSideTutorial.steps[currentSideTutorialStep];
        sideTutorialTextLabel.text = step.text;
        sideTutorialImage.spriteName = step.spriteName;
        Debug.Log("[TutorialManager] Side tutorial " + currentSideTutorial.id + ", step " + (currentSideTutorialStep + 1) + "/" + currentSideTutorial.steps.Length + ": " + step.text);
    }

    private void CloseSideTutorial()
    {
        Debug.Log("[TutorialManager] Side tutorial " + currentSideTutorial.id + " closed");
        currentSideTutorial = null;
        sideTutorialContainer.SetActive(false);
        SetSideTutorialOnHud(false, false);
    }

    private void SetSideTutorialOnHud(bool right, bool left)
    {
        HudManager.Instance.OnSideTutorialRight = right;
        HudManager.Instance.OnSideTutorialLeft = left;
        HudManager.Instance.RefreshCombatHud();
    }
}
