/*
 * Records the player's accept or reject answer as data-collection consent, then saves it through
 * the player settings service's SaveMisc.
 */
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    public class DataCollectionWindow : MonoBehaviour
    {
        public void AcceptCmd()
        {
            DataCollectionSvc.I.consent = DataCollectionSvc.Consent.TRUE;
            PlayerSettingsSvc.I.SaveMisc();
        }

        public void RejectCmd()
        {
            DataCollectionSvc.I.consent = DataCollectionSvc.Consent.FALSE;
            PlayerSettingsSvc.I.SaveMisc();
        }
    }
}
