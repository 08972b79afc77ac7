/*
 * Teleports a character's NavMeshAgent to a target transform's position on activation and
 * completes at once. Warp moves the agent without path-finding and leaves rotation unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/MoveCharacter")]
public class MoveCharacterGameAction : MonoBehaviour
{
    [SerializeField]
    private AbstractCharacterController abstractCharacterController;
    [SerializeField]
    private Transform target;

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
        abstractCharacterController.NavMeshAgent.Warp(target.position);
        gameAction.Done();
    }
}
