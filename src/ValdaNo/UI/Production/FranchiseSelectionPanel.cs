/*
 * Shows the IP license and franchise names for the bound movie, as computed by FranchiseSvc from
 * the movie's franchise and entry type. Fields whose title is taken from the data are made
 * read-only. Names are recomputed only when either input changed, and the name getters refresh
 * first so callers read current text.
 */
using TMPro;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class FranchiseSelectionPanel : MonoBehaviour
    {
        public MovieBinding binding;

        [Space]
        public TMP_InputField ipLicense;
        public TMP_InputField franchise;

        private string candidateId;
        private string entryTypeId;

        /// <summary>
        /// Refresh runs before reading, so the text matches the movie's current franchise and entry
        /// type even if the panel was not re-enabled.
        /// </summary>
        public string ipLicenseName { get { Refresh(); return ipLicense.text; } }
        public string franchiseName { get { Refresh(); return franchise.text; } }

        private void Reset() => binding = GetComponent<MovieBinding>();

        private void OnEnable() => Refresh();

        public void Refresh()
        {
            var movie = binding.movie;
            // Both inputs are compared with the cached ones, and the fields are rewritten only
            // when one differs.
            if (movie.franchise == candidateId && movie.entryType == entryTypeId) return;

            candidateId = movie.franchise;
            entryTypeId = movie.entryType;

            var (ipTitle, useIpTitle, franchiseTitle, useFranchiseTitle) = FranchiseSvc.I.ComputeNames(candidateId, entryTypeId);
            // Text is set without notify so no change events fire.
            ipLicense.SetTextWithoutNotify(ipTitle);
            // A field stays editable only when no title is imposed from the data.
            ipLicense.interactable = !useIpTitle;
            franchise.SetTextWithoutNotify(franchiseTitle);
            franchise.interactable = !useFranchiseTitle;
        }
    }
}
