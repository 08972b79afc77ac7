/*
 * Snaps an object to a target transform's position and rotation when the GameAction activates,
 * then completes it in the same call.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/MoveObjectGameAction")]
public class MoveObjectGameAction : MonoBehaviour
{
    private GameAction gameAction;

    [SerializeField]
    private Transform objectToMove;
    [SerializeField]
    private Transform targetTransform;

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
        MoveObject();
        gameAction.Done();
    }

    private void MoveObject()
    {
        objectToMove.position = targetTransform.position;
        objectToMove.rotation = targetTransform.rotation;
        // An object with an AbstractCharacterController also has its movement stopped and is reset
        // after the snap; other objects are only moved.
        AbstractCharacterController abstractCharacterController = objectToMove.GetComponent<AbstractCharacterController>();

        if (abstractCharacterController != null)
        {
            abstractCharacterController.StopMovement();
            abstractCharacterController.Reset();
        }
    }
}
