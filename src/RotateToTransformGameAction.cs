/*
 * Turns a character to face a transform on activation, then completes without waiting for the turn
 * to finish.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/RotateToTransform")]
public class RotateToTransformGameAction : MonoBehaviour
{
    [SerializeField]
    private AbstractCharacterController characterToPerformRotation;
    [SerializeField]
    private Transform transformToLook;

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
        // The direction runs from the character to the target position, and any height difference
        // is passed along unchanged.
        characterToPerformRotation.SmoothRotation_OneCall(transformToLook.position - characterToPerformRotation.transform.position, 360.0f);
        gameAction.Done();
    }
}
