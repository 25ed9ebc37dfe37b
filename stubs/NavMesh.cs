// Stand-in for Unity's NavMeshAgent (UnityEngine.AI), not the engine: no baked mesh, every point is reachable in a straight line.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target, simulated;
        bool hasPath, followTransform = true;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;

        public bool updatePosition
        {
            get { return followTransform; }
            set
            {
                if (value && !followTransform) transform.position = simulated;
                if (!value && followTransform) simulated = transform.position;
                followTransform = value;
            }
        }
        public Vector3 nextPosition
        {
            get { return followTransform ? transform.position : simulated; }
            set
            {
                simulated = value;
                if (followTransform) transform.position = value;
            }
        }
        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasPath ? Flat(target - nextPosition).magnitude : 0; } }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 point, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        // The agent stays on the mesh: only the flat part of the offset moves it.
        public void Move(Vector3 offset) { nextPosition = nextPosition + Flat(offset); }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        // Each frame, when not stopped, it walks toward its destination at speed and turns toward it,
        // until it is within the stopping distance (a whole step, never past the destination).
        internal void Step(float dt)
        {
            if (!hasPath || isStopped || dt <= 0) return;
            Vector3 to = Flat(target - nextPosition);
            float left = to.magnitude - stoppingDistance;
            if (left <= 0 || to.magnitude < 1e-4f) return;
            Vector3 dir = to.normalized;
            nextPosition = nextPosition + dir * Mathf.Min(speed * dt, to.magnitude);
            if (updateRotation && followTransform)
            {
                Quaternion look = Quaternion.LookRotation(dir);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, look, angularSpeed * dt);
            }
        }
    }
}
