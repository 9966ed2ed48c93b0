// Stand-in for the Unity engine's navigation: the walkable ground is the plane y = 0, and agents
// walk straight to their destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// areaMask is ignored here, while Unity samples only the NavMesh areas in the mask.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform { get; set; }
        public Transform endTransform { get; set; }
    }

    public struct OffMeshLinkData
    {
        public OffMeshLink offMeshLink { get; internal set; }
        public Vector3 startPos { get; internal set; }
        public Vector3 endPos { get; internal set; }
    }

    public class NavMeshAgent : Behaviour
    {
        private bool m_HasPath;
        private Vector3 m_Destination;

        public bool isStopped { get; set; }
        public float speed { get; set; } = 3.5f;
        /// <summary>
        /// Always false here; in Unity a path is computed after SetDestination, and this can be
        /// true for a while.
        /// </summary>
        public bool pathPending { get { return false; } }
        public int areaMask { get; set; } = -1;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }

        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 delta = m_Destination - transform.position;
                bool walking = m_HasPath && !isStopped && !isOnOffMeshLink && delta != Vector3.zero;
                return walking ? delta * (speed / delta.magnitude) : Vector3.zero;
            }
        }

        // Disabling the agent drops its path.
        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                base.enabled = value;
                m_HasPath &= value;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        public void CompleteOffMeshLink()
        {
            transform.position = currentOffMeshLinkData.endPos;
            isOnOffMeshLink = false;
        }

        internal void Move()
        {
            if (!m_HasPath || isStopped || isOnOffMeshLink)
                return;
            // The transform moves here even when updatePosition is false, unlike Unity, which then
            // leaves it in place.
            transform.position = Vector3.MoveTowards(transform.position, m_Destination, speed * Time.deltaTime);
            // A link is taken when the agent passes near its start and its end lies nearer the
            // destination.
            foreach (OffMeshLink link in Engine.Active<OffMeshLink>())
            {
                Vector3 start = link.startTransform.position, end = link.endTransform.position;
                if (Vector3.Distance(transform.position, start) < 0.5f && Vector3.Distance(end, m_Destination) < Vector3.Distance(start, m_Destination))
                {
                    currentOffMeshLinkData = new OffMeshLinkData { offMeshLink = link, startPos = start, endPos = end };
                    isOnOffMeshLink = true;
                    if (autoTraverseOffMeshLink)
                        CompleteOffMeshLink();
                    return;
                }
            }
        }
    }
}
