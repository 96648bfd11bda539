using UnityEngine;
using ValdaNo.Data;

namespace ValdaNo.Gameplay
{
    // The studio's named markers: counters that quests and incidents set and that unlock parts of the game.
    public class MarkerSvc : MonoBehaviour
    {
        public static MarkerSvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// Only a positive count means set; zero or below reads as unset.
        /// </summary>
        public bool Check(string id) => Game.studio.markers[id] > 0;

        /// <summary>
        /// Adds a delta, so a negative value lowers the count.
        /// </summary>
        public void Modify(string id, int value) => Game.studio.markers[id] += value;

        public void ForceSet(string id, int value) => Game.studio.markers[id] = value;
    }
}
