// A plain stand-in for the Unity engine, which can't be had here: a navigation agent that walks
// its transform in a straight line over flat ground, and an obstacle that blocks nothing.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 currentDestination;
        private bool currentStopped;

        public Vector3 velocity { get; private set; }
        public float remainingDistance { get; private set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isPathStale => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        /// <summary>The destination is taken at the agent's own height.</summary>
        public bool SetDestination(Vector3 target)
        {
            currentDestination = new Vector3(target.x, transform.position.y, target.z);
            remainingDistance = Vector3.Distance(transform.position, currentDestination);
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        /// <summary>As in Unity, the agent stays stopped: a new destination does not move it.</summary>
        public void Stop()
        {
            currentStopped = true;
            velocity = Vector3.zero;
        }

        /// <summary>One frame of walking, run by the host after LateUpdate.</summary>
        internal void Step()
        {
            if (!enabled || !hasPath || currentStopped || Time.deltaTime <= 0)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 from = transform.position;
            currentDestination.y = from.y;
            float distance = Vector3.Distance(from, currentDestination), step = speed * Time.deltaTime;
            bool arrives = distance - stoppingDistance <= step;
            transform.position = arrives && stoppingDistance <= 0 ? currentDestination
                : Vector3.MoveTowards(from, currentDestination, Mathf.Clamp(distance - stoppingDistance, 0, step));
            velocity = (transform.position - from) / Time.deltaTime;
            remainingDistance = arrives ? Mathf.Min(distance, stoppingDistance) : Vector3.Distance(transform.position, currentDestination);
            hasPath = !arrives;
        }
    }

    public sealed class NavMeshObstacle : Behaviour { }
}
