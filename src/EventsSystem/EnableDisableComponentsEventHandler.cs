/*
 * On the configured event, normal or immediate, enables every Behaviour in one array and then
 * disables every Behaviour in the other. Because the arrays hold Behaviour, any component with an
 * enabled switch can be listed, not only MonoBehaviours. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;
using System;

namespace EventsSystem {
  [AddComponentMenu("EventsSystem/Handlers/EnableDisableComponentsEventHandler")]
  public class EnableDisableComponentsEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private Behaviour[] monoBehavioursToEnable;
    [SerializeField]
    private Behaviour[] monoBehavioursToDisable;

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
      // Entries are not null-checked, so every slot must be filled. A component listed in both
      // arrays ends up disabled because disabling runs second.
      Array.ForEach(monoBehavioursToEnable, item => item.enabled = true);

      Array.ForEach(monoBehavioursToDisable, item => item.enabled = false);
    }
  }
}
