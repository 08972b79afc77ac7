/*
 * Holds a patrol stop's inspector-set wait time and whether to match its orientation, both exposed
 * read-only.
 */
using UnityEngine;

public class PatrolPoint : MonoBehaviour
{
    [SerializeField]
    private float waitTime;

    [SerializeField]
    private bool matchOrientation;

    public PatrolPoint()
    {
    }

    public float WaitTime
    {
        get
        {
            return waitTime;
        }
    }

    public bool MatchOrientation
    {
        get
        {
            return matchOrientation;
        }
    }
}
