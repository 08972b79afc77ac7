/*
 * Glides the camera toward a target pose while its GameAction is active and completes it once the
 * camera is close enough. Activation picks the target: either a scene transform or the pose
 * CameraController stored before an animation. Update then eases position and rotation each frame
 * until the distance check passes.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/MoveCamera")]
public class MoveCameraGameAction : MonoBehaviour
{
    [SerializeField]
    private bool useCameraPrevious;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float smoothFactor;
    [Header("Abort"), SerializeField]
    private bool abort;
    /// <summary>
    /// Used only when abort is set, and read once in Awake.
    /// </summary>
    [SerializeField]
    private float abortSqrMagnitude;

    private GameAction gameAction;
    private Transform cameraTransform;

    private Vector3 targetPosition;
    private Quaternion targetRotation;

    private float doneSqrMagnitude;
    private const float DEFAULT_DONE_SQRMAGNITUDE = 0.1f;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();

        // For example, abort off gives 0.1, so completion comes within about 0.32 units of the
        // target.
        doneSqrMagnitude = abort ? abortSqrMagnitude : DEFAULT_DONE_SQRMAGNITUDE;
    }

    private void Start()
    {
        cameraTransform = CameraController.Instance.transform;
        gameAction.OnActivate += ObjectOnActivated;
    }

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
        if (gameAction.IsActivated())
        {
            // Each frame closes deltaTime * smoothFactor of the remaining gap, for example 0.02 s
            // * 5 closes 10%, so movement slows as the camera nears the target.
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, targetPosition, Time.deltaTime * smoothFactor);
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, targetRotation, Time.deltaTime * smoothFactor);

            // Only position is tested, so rotation may still be turning when Done is called.
            if (Vector3.SqrMagnitude(cameraTransform.position - targetPosition) < doneSqrMagnitude)
            {
                gameAction.Done();
            }
        }
    }
}
