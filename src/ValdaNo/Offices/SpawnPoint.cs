using UnityEngine;

namespace ValdaNo.Offices
{
    // A desk where an avatar sits, with the neighbouring desks it can bark at.
    public class SpawnPoint : MonoBehaviour
    {
        public Transform colleagueFront;
        public Transform colleagueLeft;
        public Transform colleagueRight;
    }
}
