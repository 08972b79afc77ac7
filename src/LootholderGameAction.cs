/*
 * Runs one configured operation on a LootHolder when the GameAction activates, then completes at
 * once. Unlock is the only handler type.
 */
using UnityEngine;
using SmartObjects;

[AddComponentMenu("GameActions/CustomAction/LootholderGameAction")]
[RequireComponent(typeof(GameAction))]
public class LootholderGameAction : MonoBehaviour
{
    private GameAction gameAction;

    [SerializeField]
    private HandlerType handlerType;
    [SerializeField]
    private LootHolder lootHolderTarget;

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
        switch (handlerType)
        {
            case HandlerType.Unlock:
                lootHolderTarget.Unlock();
                break;
        }

        // Done runs whatever handlerType holds, so an unmatched value completes without acting.
        gameAction.Done();
    }

    private enum HandlerType { Unlock }
}
