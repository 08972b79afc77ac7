/*
 * On the configured event, normal or immediate, turns on route guiding for one character. It gives
 * that character the character to guide, the patrol route and the maximum guide distance, then
 * sets its guiding flag. Callbacks are registered with EventsManager in Awake and removed in
 * OnDestroy, and both are skipped when there is no manager instance.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/ActiveRouteGuideEventHandler")]
  public class ActiveRouteGuideEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private CharacterComponent characterComponent;
    [SerializeField]
    private CharacterComponent characterWillBeGuided;
    [SerializeField]
    private PatrolRoute routeToGuide;
    [SerializeField]
    private float maxDistanceToGuide;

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
      ActivateRouteGuide();
    }

    public void EventTriggeredImmediateAction()
    {
      ActivateRouteGuide();
    }

    #endregion

    private void ActivateRouteGuide()
    {
      // The three guide settings are written before IsGuiding becomes true. characterComponent is
      // not null-checked, so it must be assigned.
      characterComponent.CharacterWillBeGuided = characterWillBeGuided;
      characterComponent.RouteToGuide = routeToGuide;
      characterComponent.MaxDistanceToGuide = maxDistanceToGuide;
      characterComponent.IsGuiding = true;
    }
  }
}
