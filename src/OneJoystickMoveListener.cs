/*
 * Turns on-screen joystick events into player and camera movement each physics step. Joystick
 * callbacks only store the latest axes. FixedUpdate reads them while gameplay is running and the
 * player is alive. It converts the left stick into a camera-relative direction through
 * MovementDirection and drives or stops the player, while the right stick moves the third-person
 * camera target. WASD state is used to tell TouchMoveListener when driving input is released. A
 * single static instance is exposed, and Start expects PlayerController and CameraController
 * instances to exist already.
 */
using UnityEngine;
using SmartObjects;

public class OneJoystickMoveListener : MonoBehaviour
{
    private static OneJoystickMoveListener instance;
    public static OneJoystickMoveListener Instance
    {
        get
        {
            return instance;
        }
    }

    private PlayerController playerController;
    private SmartObjectsInteractor smartObjectsInteractor;
    private CameraController cameraController;
    /// <summary>
    /// Compared against squared lengths, so 0.25 means a radius of 0.5 on the clamped axes.
    /// </summary>
    private static float curDeadZone = 0.25f;
    private Vector2 leftJoystickInput = Vector2.zero;
    private Vector2 rightJoystickInput = Vector2.zero;
    private Vector2 controllerInput = Vector2.zero;
    /// <summary>
    /// Static, so the last heading survives between calls. MovementDirection returns it unchanged
    /// while input sits inside the dead zone, and it starts as the zero vector.
    /// </summary>
    private static Vector3 varMoveDirection = new Vector3();
    private static Vector3 tempMoveDirection = new Vector3();
    private bool anyMoveKeyPressedInPreviousFrame = false;
    private bool isVSActive; // Is VirtualStick Activation

    void Awake ()
    {
        // The first instance to wake becomes Instance; later ones only log a warning and stay
        // active.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[OneJoystickMoveListener] OneJoystickMoveListener has multiple instances and it should have only one.", this);
        }
    }

	void Start()
	{
        // Both singletons must already be set by now, since the interactor lookup dereferences
        // playerController.
        playerController = PlayerController.Instance;
        cameraController = CameraController.Instance;
        // Assume that the input controller is in the player's gameObject.
        smartObjectsInteractor = playerController.gameObject.GetComponent<SmartObjectsInteractor>();
        leftJoystickInput = Vector2.zero;
        controllerInput = Vector2.zero;
        isVSActive = PauseManager.virtualStickActivationStatus;// Is Virtual Stick Active?
        Debug.Log("Virtual Stick Activation: " + isVSActive);
	}

    public void OnLeftJoystickMove(Vector2 moveAxis)
    {
        leftJoystickInput = moveAxis;
    }

    public void OnLeftJoystickMoveEnd()
    {
        leftJoystickInput = Vector2.zero;
    }

    public void OnRightJoystickMove(Vector2 moveAxis)
    {
        rightJoystickInput = moveAxis;
    }

    public void OnRightJoystickMoveEnd()
    {
        rightJoystickInput = Vector2.zero;
    }

	void FixedUpdate()
	{
        // Re-read on every physics step, so the pause-menu setting replaces any value passed to
        // isVirtualStickActive.
        isVSActive = PauseManager.virtualStickActivationStatus;
        if (GameManager.GetGameplayState() == GameManager.GameplayState.RUNNING && !playerController.GetCharacterComponent().IsDead()) {
            bool anyMoveKeyPressedInCurrentFrame = false;

            if (Input.GetKey(KeyCode.A))
            {   
                controllerInput.x += 1;
                anyMoveKeyPressedInCurrentFrame = true;
            }
            if (Input.GetKey(KeyCode.D))
            {
                controllerInput.x -= 1;
                anyMoveKeyPressedInCurrentFrame = true;
            }
            if (Input.GetKey(KeyCode.S))
            {
                controllerInput.y += 1;
                anyMoveKeyPressedInCurrentFrame = true;
            }
            if (Input.GetKey(KeyCode.W))
            {
                controllerInput.y -= 1;
                anyMoveKeyPressedInCurrentFrame = true;
            }
            // Fires once, on the step where keys go from held to none held, not on every idle
            // step.
            if (!anyMoveKeyPressedInCurrentFrame && anyMoveKeyPressedInPreviousFrame && TouchMoveListener.Instance != null) // Controller is stopping.
            {
                TouchMoveListener.Instance.DrivingInputReleased();
            }
            anyMoveKeyPressedInPreviousFrame = anyMoveKeyPressedInCurrentFrame;
            if (isVSActive) {
                // Scaling by 10 makes small deflections count as full input. A stick at (0.05, 0)
                // becomes (0.5, 0), whose squared length 0.25 still counts as dead zone, while
                // (0.06, 0) gives 0.36 and moves.
                Vector2 moveAxis = leftJoystickInput*10;
                Vector3 moveDirection = MovementDirection(moveAxis.x, moveAxis.y);
                moveAxis.x = Mathf.Clamp(moveAxis.x, -1, 1);
                moveAxis.y = Mathf.Clamp(moveAxis.y, -1, 1);
                // Inside the dead zone, AutoMove still receives the previous heading, and
                // StopMovement below then runs in the same step.
                playerController.AutoMove(playerController.transform.position + moveDirection);
                
                // Checked after clamping against the same dead zone as MovementDirection, so a stick
                // let go or barely held stops the player instead of keeping the last heading.
                if (moveAxis.sqrMagnitude <= curDeadZone) {
                    playerController.StopMovement();
                }
                #region Camera move
                // Any non-zero right stick moves the camera target, with no dead zone, scaled by
                // the fixed step length.
                if (rightJoystickInput.sqrMagnitude > 0)
                {
                    cameraController.MoveThirdPersonCameraTarget(rightJoystickInput, Time.fixedDeltaTime);
                } 
                #endregion
            }
        }
	}
    public void isVirtualStickActive(bool virtualStickActivationStatus) {
        // Holds only until the next FixedUpdate overwrites it.
        isVSActive = virtualStickActivationStatus;
        Debug.Log("O status do virtual stick é" + isVSActive);
    }
    public Vector3 MovementDirection(float axisx, float axisy) {
        axisx = Mathf.Clamp(axisx, -1, 1);
        axisy = Mathf.Clamp(axisy, -1, 1);
        tempMoveDirection = new Vector3(axisx, 0, axisy);
        // At or inside the dead zone the heading is not recomputed, so the previous one is
        // returned.
        if (tempMoveDirection.sqrMagnitude > curDeadZone)
        {
            // A stick y of 1 yields the camera's backward vector and an x of 1 its left vector;
            // the camera's vertical tilt stays in the result.
            varMoveDirection = (-cameraController.transform.forward * axisy) - (cameraController.transform.right * axisx);
        }
        return varMoveDirection;
    }
    private void MovePlayerByInput(Vector2 moveAxis)
    {
        // Zero input does nothing, so a resting stick neither moves the player nor clears the
        // interaction target.
        if (!Mathf.Approximately(moveAxis.x, 0.0f) || !Mathf.Approximately(moveAxis.y, 0.0f))
        {
            // These lines are required to correctly calculate the angle between the axis and the camera target.
            Vector3 varMoveDirection = (-cameraController.transform.forward * moveAxis.y) - (cameraController.transform.right * moveAxis.x);
            // Removing the vertical part keeps movement on the ground plane whatever the camera
            // pitch.
            varMoveDirection.y = 0.0f;
            smartObjectsInteractor.CleanSmartObjectToInteract(); // The interaction by proximity is knocked out by a joystick movement.
            // Speed is twice the axis length capped at 1: (0.3, 0.4) gives 1, while (0.6, 0.8) or
            // anything longer gives 2.
            playerController.Move(2 * Mathf.Min(moveAxis.magnitude, 1.0f), varMoveDirection, true);
        }
    }
}
