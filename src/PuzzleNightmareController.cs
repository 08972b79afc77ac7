/*
 * Moves a set of rocks in fixed steps along one axis relative to each rock's finalTransform,
 * driven by callers of Move such as pressure plates. Each Rock keeps a target in finalTransform's
 * local space. MoveForward and MoveBack shift that target by one step only if it stays within
 * maxDisplacement, and Update slides every rock toward its target at its own speed. Awake must
 * initialise every rock first, which snaps it to the nearest step and caches the NavMeshObstacle
 * on finalTransform. That obstacle is enabled while the rock is away from finalTransform's
 * position, and editor gizmos mark the reachable steps on both sides.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class PuzzleNightmareController : MonoBehaviour
{
    public enum MovementAxis {
        X,
        Y,
        Z
    }

    [Serializable]
    public class Rock
    {
        [Header("Transforms")]
        public Transform rockTransform;
        public Transform finalTransform;

        [Header("Movement")]
        public bool inverseMovement;
        public MovementAxis movementAxis;
        /// <summary>
        /// Units per second used by the MoveTowards call in UpdatePosition.
        /// </summary>
        public float speed;
        /// <summary>
        /// Size of one step; CalculateInitialPosition divides by it.
        /// </summary>
        public float movementDisplacement;
        /// <summary>
        /// Largest allowed distance, in world units, between finalTransform and the target point.
        /// </summary>
        public float maxDisplacement;

        private NavMeshObstacle obstacle;
        private Vector3 targetPositon;
        /// <summary>
        /// Tolerance both for the step limit and for deciding whether the rock sits at
        /// finalTransform.
        /// </summary>
        private const float DISTANCE_OFFSET = 0.001f;

        public void Initialize() {
            // finalTransform must carry a NavMeshObstacle, since UpdatePosition writes to it every
            // frame.
            obstacle = finalTransform.gameObject.GetComponent<NavMeshObstacle>();
            CalculateInitialPosition();
        }

        public void MoveForward() {
            Vector3 movement = targetPositon;
            movement += GetDisplacement();
            // A step is accepted only when the new point stays within maxDisplacement of
            // finalTransform; e.g. with step 1, limit 2, target at +2 and an unscaled transform
            // the distance is 3, so the forward step is refused.
            if (Mathf.Abs(Vector3.Distance(finalTransform.position, finalTransform.TransformPoint(movement))) - maxDisplacement <= DISTANCE_OFFSET) {
                this.targetPositon = movement;
            }
        }

        public void MoveBack() {
            Vector3 movement = targetPositon;
            // Same limit check with the step reversed, so a rock at finalTransform can step back
            // onto the opposite side.
            movement += (GetDisplacement() * -1);
            if (Mathf.Abs(Vector3.Distance(finalTransform.position, finalTransform.TransformPoint(movement))) - maxDisplacement <= DISTANCE_OFFSET) {
                this.targetPositon = movement;
            }
        }

        public void UpdatePosition() {
            // Moves at most speed times deltaTime per frame, so several quick steps are followed
            // gradually instead of jumped.
            rockTransform.position = Vector3.MoveTowards(rockTransform.position, finalTransform.TransformPoint(targetPositon), speed * Time.deltaTime);
            // The obstacle is on only while the rock is more than 0.001 from finalTransform's
            // position.
            obstacle.enabled = Vector3.Distance(rockTransform.position, finalTransform.position) > DISTANCE_OFFSET;
        }

        private Vector3 GetDisplacement()
        {
            Vector3 displacement = Vector3.zero;

            // Maps the axis to a local unit vector times the step size; inverseMovement flips its
            // sign, which reverses what forward means.
            switch (movementAxis) {
                case MovementAxis.X:
                    displacement = Vector3.right * movementDisplacement;
                    break;

                case MovementAxis.Y:
                    displacement = Vector3.up * movementDisplacement;
                    break;

                case MovementAxis.Z:
                    displacement = Vector3.forward * movementDisplacement;
                    break;
            }

            if (inverseMovement)
            {
                displacement *= -1;
            }

            return displacement;
        }

        private void CalculateInitialPosition() {
            float axisDirection = 0;
            Vector3 axisVector = Vector3.zero;

            switch (movementAxis) {
                case MovementAxis.X:
                    axisVector = Vector3.right;
                    // The offset is read along the world axis, clamped to plus or minus
                    // maxDisplacement and then applied in finalTransform's local space.
                    axisDirection = rockTransform.position.x - finalTransform.position.x;
                    break;

                case MovementAxis.Y:
                    axisVector = Vector3.up;
                    axisDirection = rockTransform.position.y - finalTransform.position.y;
                    break;

                case MovementAxis.Z:
                    axisVector = Vector3.forward;
                    axisDirection = rockTransform.position.z - finalTransform.position.z;
                    break;
            }

            axisDirection = Mathf.Clamp(axisDirection, -maxDisplacement, maxDisplacement);

            // Rounds to a whole number of steps: offset 2.6 with step 1 and limit 2 clamps to 2
            // and gives 2 steps, offset 1.4 gives 1; rock and target are both placed there so the
            // rock starts at rest.
            this.rockTransform.position = finalTransform.TransformPoint(axisVector * (movementDisplacement * Mathf.RoundToInt(axisDirection / movementDisplacement)));
            this.targetPositon = axisVector * (movementDisplacement * Mathf.RoundToInt(axisDirection / movementDisplacement));
        }
    }

    [SerializeField]
    private Rock[] rocks;

    // Use this for initialization
    void Awake()
    {
        // Initialize must run for each rock before the first Update, which uses the cached
        // obstacle.
        if (rocks != null) {
            for (int i = 0; i < rocks.Length; i++) {
                rocks[i].Initialize();
            }
        }
    }

    private void Update()
    {
        if (rocks != null)
        {
            for (int i = 0; i < rocks.Length; i++)
            {
                rocks[i].UpdatePosition();
            }
        }
    }

    /// <summary>
    /// Every rock on the given axis takes one step, rocks on other axes are untouched, and a
    /// refused step changes nothing.
    /// </summary>
    public void Move(MovementAxis movementAxis, bool playForward) {
        foreach (Rock rock in rocks) {
            if(rock.movementAxis == movementAxis) {
                if (playForward) {
                    rock.MoveForward();
                } else {
                    rock.MoveBack();
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (rocks != null) {
            foreach (Rock rock in rocks) {
                Gizmos.color = Color.red;
                // Draws each reachable step position on both sides of finalTransform; a
                // movementDisplacement of zero or less draws none.
                for (int x = 0; rock.movementDisplacement > 0 && (rock.movementDisplacement * x) <= rock.maxDisplacement; x++) {
                    Vector3 displacement = Vector3.zero;

                    // Without inverseMovement this loop walks the negative side, the opposite of
                    // the forward direction from GetDisplacement.
                    if (rock.inverseMovement) {
                        switch (rock.movementAxis) {
                            case MovementAxis.X:
                                displacement += Vector3.right * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Y:
                                displacement += Vector3.up * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Z:
                                displacement += Vector3.forward * rock.movementDisplacement * x;
                                break;
                        }
                    } else {
                        switch (rock.movementAxis) {
                            case MovementAxis.X:
                                displacement -= Vector3.right * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Y:
                                displacement -= Vector3.up * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Z:
                                displacement -= Vector3.forward * rock.movementDisplacement * x;
                                break;
                        }
                    }

                    if (rock.finalTransform != null) {
                        Gizmos.DrawWireSphere(rock.finalTransform.TransformPoint(displacement), 0.5f);
                        Gizmos.DrawLine(rock.finalTransform.position, rock.finalTransform.TransformPoint(displacement));
                    }
                }

                // Mirror of the loop above with opposite signs; x = 0 draws a sphere on
                // finalTransform itself in both loops.
                for (int x = 0; rock.movementDisplacement > 0 && (rock.movementDisplacement * x) <= rock.maxDisplacement; x++) {
                    Vector3 displacement = Vector3.zero;

                    if (rock.inverseMovement) {
                        switch (rock.movementAxis) {
                            case MovementAxis.X:
                                displacement -= Vector3.right * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Y:
                                displacement -= Vector3.up * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Z:
                                displacement -= Vector3.forward * rock.movementDisplacement * x;
                                break;
                        }
                    } else {
                        switch (rock.movementAxis) {
                            case MovementAxis.X:
                                displacement += Vector3.right * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Y:
                                displacement += Vector3.up * rock.movementDisplacement * x;
                                break;

                            case MovementAxis.Z:
                                displacement += Vector3.forward * rock.movementDisplacement * x;
                                break;
                        }
                    }

                    if (rock.finalTransform != null) {
                        Gizmos.DrawWireSphere(rock.finalTransform.TransformPoint(displacement), 0.5f);
                        Gizmos.DrawLine(rock.finalTransform.position, rock.finalTransform.TransformPoint(displacement));
                    }
                }
            }
        }
    }
}
