/*
 * Holds rigidbody drag, mass, velocity and angular velocity, all set together through the
 * constructor and kept in public fields.
 */
using UnityEngine;

public class RigidbodySerialize {
    public float drag, mass;
    public Vector3 velocity;
    public Vector3 angularVelocity;

    public RigidbodySerialize(float drag, float mass, Vector3 velocity, Vector3 angularVelocity) {
        this.drag = drag;
        this.mass = mass;
        this.velocity = velocity;
        this.angularVelocity = angularVelocity;
    }
}
