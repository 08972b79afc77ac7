using UnityEngine;

/// <summary>
/// Single scene instance of the game camera. It follows the player from behind a third-person
/// target that the right stick orbits around the player, and hands itself over to the sequences in
/// the playing-animation mode, remembering the pose it had before.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance
    {
        get
        {
            return instance;
        }
    }
    private static CameraController instance;

    [SerializeField]
    private Transform followTarget;
    /// <summary>
    /// The point the camera looks at, at the player's height offset, turned by the right stick;
    /// made at Awake when left unset.
    /// </summary>
    [SerializeField]
    private Transform thirdPersonCameraTarget;
    [SerializeField]
    private float distance = 6f;
    [SerializeField]
    private float height = 1.5f;
    /// <summary>
    /// Degrees per second at full stick.
    /// </summary>
    [SerializeField]
    private float yawSpeed = 120f;
    [SerializeField]
    private float pitchSpeed = 60f;
    [SerializeField]
    private float minPitch = -10f;
    [SerializeField]
    private float maxPitch = 60f;
    [SerializeField]
    private float pitch = 20f;
    [SerializeField]
    private float yaw = 0f;

    private bool isPlayingAnimationMode;
    private Vector3 lastPositionBeforePlayingAnim;
    private Quaternion lastRotationBeforePlayingAnim = Quaternion.identity;

    public Vector3 LastPositionBeforePlayingAnim
    {
        get { return lastPositionBeforePlayingAnim; }
    }

    public Quaternion LastRotationBeforePlayingAnim
    {
        get { return lastRotationBeforePlayingAnim; }
    }

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[CameraController] CameraController has multiple instances and it should have only one.", this);
        }

        if (thirdPersonCameraTarget == null)
        {
            thirdPersonCameraTarget = new GameObject("ThirdPersonCameraTarget").transform;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Follows the player when no target was set.
    /// </summary>
    void Start()
    {
        if (followTarget == null && PlayerController.Instance != null)
        {
            followTarget = PlayerController.Instance.transform;
        }
        UpdateThirdPersonCameraTarget();
    }

    /// <summary>
    /// Outside the playing-animation mode the camera sits distance behind the third-person target,
    /// looking at it.
    /// </summary>
    void LateUpdate()
    {
        if (isPlayingAnimationMode || followTarget == null)
        {
            return;
        }

        UpdateThirdPersonCameraTarget();
        transform.position = thirdPersonCameraTarget.position - thirdPersonCameraTarget.forward * distance;
        transform.rotation = thirdPersonCameraTarget.rotation;
    }

    private void UpdateThirdPersonCameraTarget()
    {
        if (followTarget != null)
        {
            thirdPersonCameraTarget.position = followTarget.position + Vector3.up * height;
        }
        thirdPersonCameraTarget.rotation = Quaternion.Euler(pitch, yaw, 0f);
    }

    /// <summary>
    /// Orbits the third-person target: the stick's x turns it around the player, its y tilts it,
    /// within the pitch limits.
    /// </summary>
    public void MoveThirdPersonCameraTarget(Vector2 input, float deltaTime)
    {
        yaw += input.x * yawSpeed * deltaTime;
        pitch = Mathf.Clamp(pitch - input.y * pitchSpeed * deltaTime, minPitch, maxPitch);
        UpdateThirdPersonCameraTarget();
    }

    /// <summary>
    /// On, the camera stops following so a sequence can move it, and its pose is remembered; off,
    /// it follows again.
    /// </summary>
    public void SetPlayingAnimationModeTo(bool playingAnimation)
    {
        if (playingAnimation && !isPlayingAnimationMode)
        {
            lastPositionBeforePlayingAnim = transform.position;
            lastRotationBeforePlayingAnim = transform.rotation;
        }
        isPlayingAnimationMode = playingAnimation;
    }

    /// <summary>
    /// Puts the camera at the position at once. While following, the orbit turns so the camera keeps
    /// looking at the player from there.
    /// </summary>
    public void TeleportCamera(Vector3 position)
    {
        transform.position = position;
        if (!isPlayingAnimationMode && followTarget != null)
        {
            Vector3 toTarget = followTarget.position + Vector3.up * height - position;
            if (toTarget.sqrMagnitude > 0.0001f)
            {
                Quaternion look = Quaternion.LookRotation(toTarget);
                Vector3 euler = look.eulerAngles;
                yaw = euler.y;
                pitch = Mathf.Clamp(euler.x > 180f ? euler.x - 360f : euler.x, minPitch, maxPitch);
                distance = toTarget.magnitude;
                UpdateThirdPersonCameraTarget();
            }
            transform.rotation = thirdPersonCameraTarget.rotation;
        }
    }

    /// <summary>
    /// The camera swings behind the player, so what the player interacts with is in view.
    /// </summary>
    public void OnPlayerInteraction()
    {
        if (followTarget != null)
        {
            yaw = followTarget.eulerAngles.y;
            UpdateThirdPersonCameraTarget();
        }
    }
}
