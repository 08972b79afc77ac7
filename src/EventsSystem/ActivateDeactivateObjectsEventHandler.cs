/*
 * On the configured event, normal or immediate, switches scene objects on and off. Every assigned
 * entry of the first array is activated, then every assigned entry of the second is deactivated.
 * Registration with EventsManager happens in Awake and is removed in OnDestroy, and both are
 * skipped when no manager instance exists.
 */
using UnityEngine;

namespace EventsSystem {
  [AddComponentMenu("EventsSystem/Handlers/ActivateDeactivateObjectsEventHandler")]
  public class ActivateDeactivateObjectsEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private GameObject[] objectsToActivate;
    [SerializeField]
    private GameObject[] objectsToDeactivate;

    public void Awake()
    {
      RegisterCallbackActions();
    }

    public void OnDestroy()
    {
      UnregisterCallbackActions();
    }

    /// <summary>
    /// Both callbacks are registered, so the handler also reacts when EventsManager replays active
    /// events in its Start.
    /// </summary>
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
      // Empty slots are skipped. An object listed in both arrays ends up inactive because the
      // deactivate loop runs second.
      for (int i = 0; i < objectsToActivate.Length; i++)
      {
        if (objectsToActivate[i] != null)
        {
          objectsToActivate[i].SetActive(true);
        }
      }

      for (int i = 0; i < objectsToDeactivate.Length; i++)
      {
        if (objectsToDeactivate[i] != null)
        {
          objectsToDeactivate[i].SetActive(false);
        }
      }
    }
  }
}
