/*
 * Asks for a save of the persistence state on activation, and unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/SavePersistence")]
public class SavePersistenceGameAction : MonoBehaviour
{
    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void OnDestroy()
    {
        if (gameAction != null)
        {
            gameAction.OnActivate -= ObjectOnActivated;
        }
    }

    private void ObjectOnActivated(GameAction obj)
    {
        // Done runs first, so anything it triggers synchronously happens before the save call.
        gameAction.Done();
        PersistenceManager.Instance.SaveStateData(null);
    }
}
