/*
 * On the configured event, normal or immediate, enables every collider in one array and then
 * disables every collider in the other. Callbacks are registered with EventsManager in Awake and
 * removed in OnDestroy, and both are skipped when no manager instance exists.
 */
using UnityEngine;
using System;

namespace EventsSystem {
  [AddComponentMenu("EventsSystem/Handlers/EnableDisableCollidersEventHandler")]
  public class EnableDisableCollidersEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private Collider[] collidersToEnable;
    [SerializeField]
    private Collider[] collidersToDisable;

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
      // Entries are not null-checked, so every slot must hold a collider. A collider listed in
      // both arrays ends up disabled because disabling runs second.
      Array.ForEach(collidersToEnable, item => item.enabled = true);

      Array.ForEach(collidersToDisable, item => item.enabled = false);
    }
  }
}
