// Part of the stand-in for UnityEngine.AI (Unity can't be had here): the NavMeshAgent, which walks
// straight to its destination at its speed, and NavMesh queries. No navigation mesh is baked: every
// point counts as on the mesh, and paths are straight lines.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The nearest point on the mesh within maxDistance: the point itself, as the mesh is everywhere.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return maxDistance >= 0f;
        }
    }

    public partial class NavMeshAgent : Behaviour
    {
        bool pending;
        Vector3 target;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; private set; }

        // An active, enabled agent stands on the mesh, which is everywhere.
        public bool isOnNavMesh => isActiveAndEnabled;

        // A path is asked for by SetDestination and is ready at the agent's next frame.
        public bool pathPending => pending;
        public bool hasPath { get; private set; }
        public Vector3 destination => pending || hasPath ? target : transform.position;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            pending = true;
            return true;
        }

        void ResetPath() => pending = hasPath = false;

        // A disabled agent or an inactive object loses its path.
        internal override void Refresh()
        {
            if (isActiveAndEnabled) return;
            ResetPath();
            velocity = Vector3.zero;
        }

        // Takes up a pending path, then walks along it, stopping within stoppingDistance; the path
        // is used up on reaching the destination itself.
        internal override void HostFrame()
        {
            if (pending)
            {
                pending = false;
                hasPath = true;
            }
            var from = transform.position;
            if (hasPath && !isStopped && Time.deltaTime > 0f && Vector3.Distance(from, target) > stoppingDistance)
                transform.position = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (transform.position - from) / Time.deltaTime : Vector3.zero;
            if (hasPath && transform.position == target) hasPath = false;
        }
    }
}
