/*
 * On the configured event, normal or immediate, unlocks a LootHolder. HandlerType has Unlock as
 * its only member, so both callbacks perform the same unlock. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/LootHolderEventHandler")]
  public class LootHolderEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private HandlerType handlerType;
    [SerializeField]
    private SmartObjects.LootHolder lootHolderTarget;

    private enum HandlerType
    {
      Unlock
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
      // A HandlerType value without a case here does nothing. lootHolderTarget is not
      // null-checked, so it must be assigned.
      switch (handlerType)
      {
        case HandlerType.Unlock:
          {
            lootHolderTarget.Unlock();
            break;
          }
      }
    }

    public void EventTriggeredImmediateAction()
    {
      switch (handlerType)
      {
        case HandlerType.Unlock:
          {
            lootHolderTarget.Unlock();
            break;
          }
      }
    }

    #endregion
  }
}
