// Stand-in for UnityEngine.AI (the navigation module): NavMeshAgent, moving straight to its destination at its speed
// and stopping there.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            set
            {
                target = value;
                hasTarget = true;
                isStopped = false;
            }
        }

        void Update()
        {
            if (!hasTarget || isStopped)
                return;
            var delta = target - transform.position;
            var step = speed * Time.deltaTime;
            isStopped = delta.magnitude <= step;
            transform.position = isStopped ? target : transform.position + delta * (step / delta.magnitude);
        }
    }
}
