// Stand-in of the Unity engine's navigation: agents walk straight to their destination (no mesh is
// baked); off-mesh links the host places stop an agent on them until the link is completed.
using System;
using System.Linq;

namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public bool valid;
        public bool activated;
        public Vector3 startPos;
        public Vector3 endPos;
        public OffMeshLink offMeshLink;
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform;
        public Transform endTransform;
        public bool activated = true;
        public bool biDirectional = true;
    }

    public class NavMeshSurface : Behaviour
    {
        /// <summary>
        /// Bakes nothing in this stub, unlike Unity, which builds the surface's mesh data.
        /// </summary>
        public void BuildNavMesh() { }
        public void RemoveData() { }
    }

    public class NavMeshAgent : Behaviour
    {
        const float LinkReach = 0.5f, LinkLeave = 1f;

        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public int avoidancePriority = 50;
        public float baseOffset;
        public bool autoTraverseOffMeshLink = true;
        public bool updateRotation = true;
        public bool isStopped;

        [NonSerialized] Vector3 target;
        [NonSerialized] bool pathSet;
        [NonSerialized] bool onLink;
        [NonSerialized] OffMeshLinkData linkData;
        [NonSerialized] OffMeshLink lastLink;

        public Vector3 destination
        {
            get => pathSet ? target : transform.position;
            set { target = value; pathSet = true; }
        }

        /// <summary>
        /// Always false here; in Unity it is true while a path is still being calculated.
        /// </summary>
        public bool pathPending => false;
        public bool isOnOffMeshLink => onLink;
        public OffMeshLinkData currentOffMeshLinkData => onLink ? linkData : default;
        /// <summary>
        /// Straight-line distance to the destination here, where Unity measures along the
        /// calculated path's corners.
        /// </summary>
        public float remainingDistance => pathSet ? Vector3.Distance(transform.position, target) : 0f;

        public void CompleteOffMeshLink() => onLink = false;

        internal override void EngineFrame()
        {
            if (onLink || !pathSet || isStopped) return;
            float dt = Time.deltaTime;
            Vector3 from = transform.position;
            // The agent moves straight through obstacles at constant speed, ignoring autoBraking
            // and avoidance, where Unity follows a path on the baked mesh.
            if (Vector3.Distance(from, target) > stoppingDistance)
                transform.position = Vector3.MoveTowards(from, target, speed * dt);
            Vector3 step = transform.position - from;
            Vector3 flat = new Vector3(step.x, 0f, step.z);
            if (updateRotation && angularSpeed > 0 && flat.sqrMagnitude > 1e-10f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            CheckLinks();
        }

        // Gets on a link whose start (or end, if two-way) it reached, when the far side is nearer the destination.
        void CheckLinks()
        {
            Vector3 feet = transform.position - Vector3.up * baseOffset;
            if (lastLink != null && !Near(feet, lastLink.startTransform) && !(lastLink.biDirectional && Near(feet, lastLink.endTransform))) lastLink = null;
            foreach (var g in Engine.World().Where(g => g.activeInHierarchy))
                foreach (var link in g.GetComponents<OffMeshLink>())
                {
                    if (link == lastLink || !link.enabled || !link.activated || link.startTransform == null || link.endTransform == null) continue;
                    Vector3 s = link.startTransform.position, e = link.endTransform.position;
                    float here = Vector3.Distance(feet, target);
                    if (Vector3.Distance(feet, s) <= LinkReach && Vector3.Distance(e, target) < here) Enter(link, s, e);
                    else if (link.biDirectional && Vector3.Distance(feet, e) <= LinkReach && Vector3.Distance(s, target) < here) Enter(link, e, s);
                    else continue;
                    return;
                }
        }

        static bool Near(Vector3 p, Transform t) => t != null && Vector3.Distance(p, t.position) <= LinkLeave;

        void Enter(OffMeshLink link, Vector3 start, Vector3 end)
        {
            lastLink = link;
            if (autoTraverseOffMeshLink) { transform.position = end + Vector3.up * baseOffset; return; }
            onLink = true;
            linkData = new OffMeshLinkData { valid = true, activated = true, startPos = start, endPos = end, offMeshLink = link };
        }
    }
}
