/*
 * Moves a transform to a target's pose over a fixed duration and completes the GameAction on
 * arrival. Activation captures the start and end poses and sets moving, then Update interpolates
 * linearly each frame until the time runs out.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/MoveTransform")]
public class MoveTransformGameAction : MonoBehaviour
{
    [SerializeField]
    private Transform transformToMove;
    [SerializeField]
    private Transform target;
    /// <summary>
    /// Duration in seconds; zero finishes on the first frame with a positive deltaTime, since the
    /// ratio becomes infinity and clamps to 1.
    /// </summary>
    [SerializeField]
    private float time;
    
    private Vector3 initialPosition;
    private Vector3 finalPosition;

    private Quaternion initialRotation;
    private Quaternion finalRotation;

    private float timeCounter;
    private bool moving;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void Update()
    {
        if (moving)
        {
            timeCounter += Time.deltaTime;
            // For example, time 2 with 0.5 s elapsed gives t 0.25; clamping makes t exactly 1 at
            // the end, which the Approximately check catches.
            float t = Mathf.Clamp01(timeCounter / time);

            transformToMove.transform.position = Vector3.Lerp(initialPosition, finalPosition, t);
            transformToMove.transform.rotation = Quaternion.Lerp(initialRotation, finalRotation, t);

            if (Mathf.Approximately(t, 1.0f))
            {
                moving = false;
                gameAction.Done();
            }
        }
    }

    private void ObjectOnActivated(GameAction obj)
    {
        moving = true;

        initialPosition = transformToMove.transform.position;
        // The target pose is captured once here, so moving the target during the motion does not
        // change the destination.
        finalPosition = target.transform.position;

        initialRotation = transformToMove.transform.rotation;
        finalRotation = target.transform.rotation;
    }
}
