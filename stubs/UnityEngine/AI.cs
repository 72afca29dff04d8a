// Stand-in for Unity's UnityEngine.AI.NavMeshAgent: no navmesh, a straight walk to the destination in scaled time.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;
        bool moving;

        public bool hasPath
        {
            get { return moving; }
        }

        public bool pathPending
        {
            // Always false here; in Unity it is true while a requested path is still being
            // computed.
            get { return false; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        public float remainingDistance
        {
            get { return moving ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public Vector3 desiredVelocity
        {
            get { return moving ? (destination - transform.position).normalized * speed : Vector3.zero; }
        }

        /// <summary>
        /// Same as desiredVelocity here; Unity's velocity is the agent's actual current velocity,
        /// which ramps up and down with acceleration.
        /// </summary>
        public Vector3 velocity
        {
            get { return desiredVelocity; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            moving = false;
            return true;
        }

        public void Stop()
        {
            moving = false;
        }

        // One frame of walking, run by the host after the behaviours' Update.
        internal void Step(float dt)
        {
            if (!moving)
            {
                return;
            }
            Vector3 to = destination - transform.position;
            float left = to.magnitude;
            float step = speed * dt;
            if (left - step <= stoppingDistance)
            {
                step = left - stoppingDistance > 0 ? left - stoppingDistance : 0f;
                moving = false;
            }
            if (left > 1e-4f)
            {
                transform.rotation = Quaternion.Euler(0, Mathf.Atan2(to.x, to.z) * 180f / (float)System.Math.PI, 0);
                transform.position += to / left * step;
            }
        }
    }
}
