using System;
using UnityEngine;

/// <summary>
/// Moves its object through the points of its path, in order, over its time, at an even speed
/// along the whole way, and tells OnCompletedMovement when the object reaches the last point.
/// ForceStop ends the movement where the object is, with no completion.
/// </summary>
public class ObjectDisplacer : MonoBehaviour
{
    [SerializeField]
    private Transform objectToMove;
    [SerializeField]
    private Transform[] path;
    [SerializeField]
    private float time = 1.0f;

    private Vector3[] points;
    private float pathLength;
    private float timeCounter;
    private bool moving;

    public event Action OnCompletedMovement;

    /// <summary>
    /// Starts from where the object is now; playing again starts over from there.
    /// </summary>
    public void Play()
    {
        points = new Vector3[path.Length + 1];
        points[0] = objectToMove.position;
        pathLength = 0;
        for (int i = 0; i < path.Length; i++)
        {
            points[i + 1] = path[i].position;
            pathLength += Vector3.Distance(points[i], points[i + 1]);
        }

        timeCounter = 0;
        moving = true;
    }

    public void ForceStop()
    {
        moving = false;
    }

    private void Update()
    {
        if (moving)
        {
            timeCounter += Time.deltaTime;
            float t = (time > 0) ? Mathf.Clamp01(timeCounter / time) : 1.0f;
            objectToMove.position = PositionAt(pathLength * t);

            if (t >= 1.0f)
            {
                moving = false;
                if (OnCompletedMovement != null)
                {
                    OnCompletedMovement();
                }
            }
        }
    }

    /// <summary>
    /// The point that lies the distance along the path from its start.
    /// </summary>
    private Vector3 PositionAt(float distance)
    {
        for (int i = 0; i + 1 < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i], points[i + 1]);
            if (distance <= segment && segment > 0)
            {
                return Vector3.Lerp(points[i], points[i + 1], distance / segment);
            }
            distance -= segment;
        }
        return points[points.Length - 1];
    }
}
