/*
 * On the configured event, normal or immediate, replaces a ChattyNpc's dialogue setup with the
 * values entered on this component. These are its lines, the extended flag, the time before the
 * interaction is freed, and whether it rotates to talk. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;
using SmartObjects;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/ChangeChattyNpcEventHandler")]
  public class ChangeChattyNpcEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private ChattyNpc chattyNpc;
    [Header("ChattyNpc Inspector")]
    [SerializeField]
    private ChattyNpc.ChattyNpcLineStruct[] lines;
    [SerializeField]
    private bool isExtended;
    [SerializeField]
    private float timeToFreeTheInteraction;
    [SerializeField]
    [Header("Other Stuff")]
    private bool rotateToTalk;

    public void Awake()
    {
      RegisterCallbackActions();
    }

    public void OnDestroy()
    {
      UnregisterCallbackActions();
    }

    public void RegisterCallbackActions()
    {
      if (EventsManager.Instance != null)
      {
        EventsManager.Instance.RegisterCallbackActionsFor(eventId, EventTriggeredAction, EventTriggeredImmediateAction);
      }
    }

    public void UnregisterCallbackActions()
    {
      if (EventsManager.Instance != null)
      {
        EventsManager.Instance.UnregisterCallbackActionsFor(eventId, EventTriggeredAction, EventTriggeredImmediateAction);
      }
    }

    #region Callback Actions

    public void EventTriggeredAction()
    {
      ChangeChattyNpcValues ();
    }

    public void EventTriggeredImmediateAction()
    {
      ChangeChattyNpcValues ();
    }

    #endregion

    private void ChangeChattyNpcValues()
    {
      // All four values are overwritten on every trigger, with no per-field toggle. chattyNpc is
      // not null-checked, so it must be set in the Inspector.
      chattyNpc.Lines = lines;
      chattyNpc.IsExtended = isExtended;
      chattyNpc.TimeToFreeTheInteraction = timeToFreeTheInteraction;
      chattyNpc.RotateToTalk = rotateToTalk;
    }
  }
}
