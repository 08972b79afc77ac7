/*
 * On the configured event, normal or immediate, reconfigures a Healthable. It may set the health
 * to the ki value, and it always sets the minimum-value lock flag and the lock threshold.
 * Callbacks are registered with EventsManager in Awake and removed in OnDestroy, and both are
 * skipped when no manager instance exists.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/ChangeHealthableEventHandler")]
  public class ChangeHealthableEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private Healthable targetHealthable;
    [Header("Healthable Fields")]
    [SerializeField]
    private float ki;
    [SerializeField]
    private bool keepCurrentKiValue;
    [SerializeField]
    private bool lockKiAtMinValue;
    [SerializeField]
    private float kiLockMinValue;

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
      ApplyChange ();
    }

    public void EventTriggeredImmediateAction()
    {
      ApplyChange ();
    }

    #endregion

    private void ApplyChange()
    {
      // With keepCurrentKiValue ticked, the current health is left alone, but the two lock
      // settings below are still overwritten. For example, ki 50 with the box unticked calls
      // SetHealth(50).
      if (!keepCurrentKiValue)
      {
        targetHealthable.SetHealth(ki);
      }
      targetHealthable.LockHealthAtMinValue = lockKiAtMinValue;
      targetHealthable.HealthLockMinValue = kiLockMinValue;
    }
  }
}
