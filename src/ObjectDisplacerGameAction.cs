/*
 * Starts an ObjectDisplacer when the GameAction activates and holds off completion until the
 * displacer reports its movement finished. Any completion event from the displacer calls Done,
 * whatever started that movement.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/ObjectDisplacer")]
public class ObjectDisplacerGameAction : MonoBehaviour
{
    [SerializeField]
    private ObjectDisplacer objectDisplacer;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
        objectDisplacer.OnCompletedMovement += ObjectDisplacerOnCompletedMovement;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        objectDisplacer.Play();
    }

    private void ObjectDisplacerOnCompletedMovement()
    {
        gameAction.Done();
    }
}
