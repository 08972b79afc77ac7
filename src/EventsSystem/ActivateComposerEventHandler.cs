/*
 * When the configured event fires, either normally or as an immediate replay, activates one
 * GameActionsComposer and passes it the Inspector's cinematic flag. Callbacks are added to
 * EventsManager in Awake and removed in OnDestroy. Both steps do nothing when no manager instance
 * exists, so the manager's own Awake must have run first.
 */
using UnityEngine;

namespace EventsSystem {
  [AddComponentMenu("EventsSystem/Handlers/ActivateComposerEventHandler")]
  public class ActivateComposerEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private GameActionsComposer composerToActivate;
    [SerializeField]
    [Tooltip("This bool overwrite the gameAction one.")]
    private bool composerIsCinematic = true;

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
      // composerToActivate is not null-checked, so it must be set in the Inspector.
      composerToActivate.Activate(composerIsCinematic);
    }
  }
}
