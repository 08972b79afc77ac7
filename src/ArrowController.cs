using UnityEngine;

/// <summary>
/// Single scene instance of the guide arrow: it turns, on the ground plane, to point at the current
/// checkpoint, and keeps its heading while there is none.
/// </summary>
public class ArrowController : MonoBehaviour
{
    public static ArrowController Instance
    {
        get
        {
            return instance;
        }
    }
    private static ArrowController instance;

    private ArrowCheckpoint currentCheckpoint;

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
            Debug.LogError("[ArrowController] ArrowController has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetCurrentCheckpoint(ArrowCheckpoint checkpoint)
    {
        currentCheckpoint = checkpoint;
    }

    /// <summary>
    /// After the moves of the frame, so the arrow points from where its holder ended up.
    /// </summary>
    void LateUpdate()
    {
        if (currentCheckpoint == null)
        {
            return;
        }

        Vector3 direction = currentCheckpoint.transform.position - transform.position;
        direction.y = 0f;
        if (direction.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
