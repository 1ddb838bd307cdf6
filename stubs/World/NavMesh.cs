// Stand-in of UnityEngine.AI (Unity engine): an agent walks straight to its destination at its speed; there is no mesh.
using UnityEngine.StandIn;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped, autoRepath = true;
        public Vector3 velocity { get; private set; }
        public bool hasPath { get; private set; }
        /// <summary>
        /// This is always false because the destination is taken at once, while in Unity a path can
        /// stay pending for some frames after SetDestination.
        /// </summary>
        public bool pathPending => false;
        Vector3 dest;
        public Vector3 destination { get => dest; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, dest) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            dest = target; hasPath = true; return true;
        }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 position) { transform.position = position; ResetPath(); return true; }

        // AfterUpdate: each live agent with a path steps toward it and stops within stoppingDistance.
        internal static void Step()
        {
            foreach (var a in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (!a.isActiveAndEnabled || !a.hasPath || a.isStopped) { a.velocity = Vector3.zero; continue; }
                var t = a.transform; var to = a.dest - t.position; float d = to.magnitude;
                if (d <= Mathf.Max(a.stoppingDistance, 0.001f)) { a.ResetPath(); continue; }
                float step = Mathf.Min(a.speed * Time.deltaTime, d);
                a.velocity = to / d * a.speed;
                t.position += to / d * step;
                var flat = new Vector3(to.x, 0, to.z);
                if (flat.sqrMagnitude > 1e-6f) t.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
