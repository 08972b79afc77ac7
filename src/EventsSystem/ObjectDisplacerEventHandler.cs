/*
 * On the configured event, normal or immediate, either starts or force-stops an ObjectDisplacer,
 * as chosen by the operation type set in the Inspector. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/ObjectDisplacerEventHandler")]
  public class ObjectDisplacerEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private ObjectDisplacer targetObjectDisplacer;
    [SerializeField]
    private OperationType operationType;

    private enum OperationType
    {
      PLAY,
      FORCE_STOP
    }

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
      ApplyActivationAndDeactivation();
    }

    public void EventTriggeredImmediateAction()
    {
      ApplyActivationAndDeactivation();
    }

    #endregion

    private void ApplyActivationAndDeactivation()
    {
      // Example: with FORCE_STOP selected, both a live trigger and the Start replay call
      // ForceStop. targetObjectDisplacer is not null-checked.
      switch (operationType)
      {
        case OperationType.PLAY:
          targetObjectDisplacer.Play();
          break;

        case OperationType.FORCE_STOP:
          targetObjectDisplacer.ForceStop();
          break;
      }
    }
  }
}
