// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Linq;

namespace UnityEngine.AI
{
    /// <summary>Blocks agents where it stands; plain state here.</summary>
    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }

    /// <summary>The navigation mesh's built-in areas by name: Walkable 0, Not Walkable 1, Jump 2.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static int GetAreaFromName(string areaName)
        {
            switch (areaName)
            {
                case "Walkable": return 0;
                case "Not Walkable": return 1;
                case "Jump": return 2;
                default: return -1;
            }
        }
    }

    /// <summary>Walks straight toward its destination at its speed, with no mesh to follow; it keeps to the
    /// height it stands at, as an agent keeps to its ground, so a destination is taken at that height.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        /// <summary>The areas the agent may walk, one bit per area index; all of them by default.</summary>
        public int areaMask = -1;
        public bool isStopped;
        public Vector3 velocity;
        private Vector3 target;

        public bool hasPath { get; private set; }

        public Vector3 destination { get { return target; } set { SetDestination(value); } }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        public bool SetDestination(Vector3 position)
        {
            target = new Vector3(position.x, transform.position.y, position.z);
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        public bool Warp(Vector3 position)
        {
            transform.position = position;
            ResetPath();
            return true;
        }

        private void Step()
        {
            if (!hasPath || isStopped || !isActiveAndEnabled) { velocity = Vector3.zero; return; }
            Vector3 before = transform.position;
            if (Vector3.Distance(before, target) <= stoppingDistance) { velocity = Vector3.zero; return; }
            transform.position = Vector3.MoveTowards(before, target, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (transform.position - before) / Time.deltaTime : Vector3.zero;
            if (updateRotation && velocity.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0f, velocity.z));
        }

        internal static void StepAll()
        {
            foreach (NavMeshAgent agent in Engine.SceneObjects().SelectMany(g => g.components.OfType<NavMeshAgent>()).ToArray()) agent.Step();
        }
    }
}
