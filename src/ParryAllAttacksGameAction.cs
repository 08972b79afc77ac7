/*
 * Sets, on activation, whether a character parries every attack during a cinematic, using the
 * inspector value, and completes at once. An action with the flag off clears it.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/ParryAllAttacks")]
public class ParryAllAttacksGameAction : MonoBehaviour
{
    [SerializeField]
    private CharacterComponent characterComponent;
    [SerializeField]
    private bool parryAllAttacks;
    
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
        characterComponent.ParryAllAttacksOnCinematic = parryAllAttacks;
        gameAction.Done();
    }
}
