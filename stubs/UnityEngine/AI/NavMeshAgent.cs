// Stand-in for UnityEngine.AI (the navigation module): NavMeshAgent, moving straight to its destination at its speed.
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
            }
        }

        void Update()
        {
            if (!hasTarget || isStopped)
                return;
            var delta = target - transform.position;
            var step = speed * Time.deltaTime;
            transform.position = delta.magnitude <= step ? target : transform.position + delta * (step / delta.magnitude);
        }
    }
}
