using UnityEngine;

public class PuzzlePressurePlateComponent : MonoBehaviour
{
    [SerializeField]
    private PuzzleNightmareController.MovementAxis movementAxis;

    [SerializeField]
    private bool playForward;

    [SerializeField]
    private LayerMask layerMask;

    private PuzzleNightmareController controller;

    private void Awake()
    {
        controller = GetComponentInParent<PuzzleNightmareController>();
    }

    // Our trigger/collider reference of detection has been triggered
    private void OnTriggerEnter(Collider other)
    {
        // Verify if the object triggering is in our layer mask
        if ((1 << other.gameObject.layer & layerMask) != 0 && controller != null)
        {
            controller.Move(movementAxis, playForward);
        }
    }
}
