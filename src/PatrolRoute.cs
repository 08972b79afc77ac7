using UnityEngine;

/// <summary>
/// A route made of patrol points, walked in order from the first to the last.
/// </summary>
public class PatrolRoute : MonoBehaviour
{
    [SerializeField]
    private PatrolPoint[] points;

    public PatrolPoint[] Points
    {
        get { return points; }
    }
}
