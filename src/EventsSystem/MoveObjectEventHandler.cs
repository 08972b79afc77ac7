/*
 * On the configured event, normal or immediate, places one transform at another, copying its world
 * position and rotation. If the moved object carries an AbstractCharacterController, that
 * controller's movement is stopped and then it is reset. Callbacks are registered with
 * EventsManager in Awake and removed in OnDestroy, and both are skipped when no manager instance
 * exists.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/MoveObjectEventHandler")]
  public class MoveObjectEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;

    [SerializeField]
    private Transform objectToMove;

    [SerializeField]
    private Transform targetTransform;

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
      MoveObject();
    }

    public void EventTriggeredImmediateAction()
    {
      MoveObject();
    }

    #endregion
    
    private void MoveObject()
    {
      // Scale is not copied. Both transforms must be assigned because neither is null-checked.
      objectToMove.position = targetTransform.position;
      objectToMove.rotation = targetTransform.rotation;
      var character = objectToMove.GetComponent<AbstractCharacterController>();
      if (character != null)
      {
        character.StopMovement();
        character.Reset();
      }
    }
  }
}
