using UnityEngine;

namespace EventsSystem
{
  /// <summary>
  /// A step that makes the event happen: it marks the event active, so the next save keeps it and
  /// a later start replays it, and triggers it, so its handlers' live actions run; then it is done.
  /// </summary>
  [RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/ActivateEvent")]
  public class ActivateEventGameAction : MonoBehaviour
  {
    [SerializeField]
    private EventIdEnum eventId;

    private GameAction gameAction;

    private void Awake()
    {
      gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
      gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
      EventsManager.Instance.ActivateEvent(eventId);
      EventsManager.Instance.TriggerEvent(eventId);
      Debug.Log("[ActivateEventGameAction] " + eventId + " happens.", this);
      gameAction.Done();
    }
  }
}
