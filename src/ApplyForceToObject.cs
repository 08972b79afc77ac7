/*
 * Pushes its object once at startup: Start adds a force along each of the object's own up, right
 * and forward axes whose configured amount is nonzero.
 */
using UnityEngine;

public class ApplyForceToObject : MonoBehaviour
{

    Rigidbody rigidbody;
    [SerializeField]
    float applyForceY;

    [SerializeField]
    float applyForceX;

    [SerializeField]
    float applyForceZ;

    // Use this for initialization
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();

        // A zero amount skips that axis, and a negative amount pushes the opposite way.
        if (applyForceY != 0)
        {
            rigidbody.AddForce(transform.up * applyForceY);
        }

        if (applyForceX != 0)
        {
            rigidbody.AddForce(transform.right * applyForceX);
        }

        if (applyForceZ != 0)
        {
            rigidbody.AddForce(transform.forward * applyForceZ);
        }



    }

    // Update is called once per frame
    void Update()
    {

    }
}
