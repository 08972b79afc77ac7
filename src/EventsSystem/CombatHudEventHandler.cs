/*
 * On the configured event, normal or immediate, copies the Inspector bool into HudManager to
 * decide whether the HUD may show its exit-combat button. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;

namespace EventsSystem {
  [AddComponentMenu("EventsSystem/Handlers/CombatHudEventHandler")]
  public class CombatHudEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    [Header("Can Show Combat HUD")]
    private bool canShowExitCombatButton;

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
      // When no HudManager instance exists at trigger time, nothing happens and the value is not
      // kept for later.
      if (HudManager.Instance != null)
      {
        HudManager.Instance.CanShowExitCombatButton = canShowExitCombatButton;
      }
    }
  }
}
