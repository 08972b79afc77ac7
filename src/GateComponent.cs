using UnityEngine;

/// <summary>
/// A gate that bars the way until it is opened: then its collider lets characters through and its
/// animator plays the opening.
/// </summary>
[RequireComponent(typeof(Collider))]
public class GateComponent : MonoBehaviour
{
    private Collider gateCollider;
    private Animator animator;

    private void Awake()
    {
        gateCollider = GetComponent<Collider>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Opening an open gate changes nothing.
    /// </summary>
    public void Open()
    {
        gateCollider.enabled = false;

        if (animator != null)
        {
            animator.SetBool("Open", true);
        }
    }
}
