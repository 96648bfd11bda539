using UnityEngine;

namespace ValdaNo.Offices
{
    // A place in the office that an avatar walks to and interacts with.
    public class HotPoint : MonoBehaviour
    {
        public Transform avatarDummy;
    }
}
