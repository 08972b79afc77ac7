using UnityEngine;
[AddComponentMenu("GameActions/CustomAction/MoveCameraOnCollision")]
public class MoveCameraOnCollision : MonoBehaviour
{
    [SerializeField]
    private bool useCameraPrevious;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float smoothFactor;

    private GameAction sequenceObject;
    private Transform cameraTransform;

    private Vector3 targetPosition;
    private Quaternion targetRotation;

    [SerializeField]
    private CameraController cameraController;

    private void Start()
    {
        cameraTransform = CameraController.Instance.transform;
        sequenceObject = GetComponent<GameAction>();
        sequenceObject.OnActivate += ObjectOnActivated;
    }

    /// <summary>
    /// The GameAction on this object sets where the camera is taken while the player stays inside.
    /// </summary>
    private void ObjectOnActivated(GameAction obj)
    {
        if (useCameraPrevious)
        {
            targetPosition = CameraController.Instance.LastPositionBeforePlayingAnim;
            targetRotation = CameraController.Instance.LastRotationBeforePlayingAnim;
        }
        else
        {
            targetPosition = target.position;
            targetRotation = target.rotation;
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Runs every physics step while the player stays inside; animation mode is re-enabled each
    /// step, and released once within 0.1 squared distance or when the player leaves.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            CameraController.Instance.SetPlayingAnimationModeTo(true);

            cameraTransform.position = Vector3.Lerp(cameraTransform.position, targetPosition, Time.deltaTime * smoothFactor);
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, targetRotation, Time.deltaTime * smoothFactor);

            if (Vector3.SqrMagnitude(cameraTransform.position - targetPosition) < 0.1f)
            {
                CameraController.Instance.SetPlayingAnimationModeTo(false);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            CameraController.Instance.SetPlayingAnimationModeTo(false);
        }
    }
}
