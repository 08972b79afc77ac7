/*
 * Clears a character's lock target by passing null on activation, and completes the GameAction in
 * the same call.
 */
using UnityEngine;

[AddComponentMenu("GameActions/CustomAction/RemoveTargetGameAction")]
[RequireComponent(typeof(GameAction))]
public class RemoveTargetGameAction : MonoBehaviour
{
    [SerializeField]
    private CharacterComponent character;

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
        character.SetLockTarget(null);
        gameAction.Done();
    }
}
