/*
 * Forwards custom analytics events to Unity Analytics, gated by the player's consent held here.
 */
using Unity.Services.Analytics;
using UnityEngine;

namespace ValdaNo.Services
{
    public class DataCollectionSvc : MonoBehaviour
    {
        public enum Consent { UNDECIDED, TRUE, FALSE }

        public static DataCollectionSvc I { get; private set; }

        /// <summary>
        /// Starts as UNDECIDED, the enum's default, so nothing is recorded until consent is set.
        /// </summary>
        private Consent current;

        // Unity Analytics collects only once the player has agreed to it
        public Consent consent
        {
            get => current;
            set
            {
                current = value;
                // Both UNDECIDED and FALSE stop collection.
                if (value == Consent.TRUE)
                    AnalyticsService.Instance.StartDataCollection();
                else
                    AnalyticsService.Instance.StopDataCollection();
            }
        }

        private void Awake() => I = this;

        public void RecordEvent(CustomEvent e)
        {
            if (current == Consent.TRUE)
                AnalyticsService.Instance.RecordEvent(e);
        }
    }
}
