/*
 * Spins its object every frame about its local Y, X and Z axes in turn, at the configured degrees
 * per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField]
    float rotationSpeedY;

    [SerializeField]
    float rotationSpeedX;

    [SerializeField]
    float rotationSpeedZ;

    // Update is called once per frame
    void Update()
    {
        // Only positive speeds rotate. A zero or negative value leaves that axis still.
        if (rotationSpeedY > 0)
        {
            transform.Rotate(new Vector3(0, Time.deltaTime * rotationSpeedY, 0));
        }

        if (rotationSpeedX > 0)
        {
            transform.Rotate(new Vector3(Time.deltaTime * rotationSpeedX, 0, 0));
        }

        if (rotationSpeedZ > 0)
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * rotationSpeedZ));
        }
    }
}
