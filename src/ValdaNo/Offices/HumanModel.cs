using UnityEngine;
using UnityEngine.AI;

namespace ValdaNo.Offices
{
    // A staff member's avatar in the office.
    public class HumanModel : MonoBehaviour
    {
        public Animator animator;
        public NavMeshAgent navAgent;
    }
}
