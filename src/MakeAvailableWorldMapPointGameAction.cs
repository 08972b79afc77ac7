/*
 * Marks a chosen world map point as available when the GameAction activates, and completes it in
 * the same call without waiting on the world map manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[AddComponentMenu("GameActions/CustomAction/MakeAvailableWorldMapPoint")]
[RequireComponent(typeof(GameAction))]
public class MakeAvailableWorldMapPointGameAction : MonoBehaviour
{
    [SerializeField]
    private GameState.STATE state;
    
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
        WorldMapManager.Instance.MakeAvailableMapPointState(state);
        gameAction.Done();
    }
}
