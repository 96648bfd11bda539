/*
 * On enable, fills the summary bar, box office widget and financial audit for the bound franchise,
 * and lists that franchise's movies. Choosing a movie opens its file and clears the selection.
 */
using ValdaNo.Entities;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(FranchiseBinding))]
    public class FranchiseSummaryPanel : MonoBehaviour
    {
        public FranchiseBinding binding;

        [Space]
        public EntryCandidateWidget summaryBar;
        public AuditWidget audit;
        public EntryCandidateWidget boxOffice;

        [Space]
        public MovieSelector movies;


        private void Reset()
        {
            binding = GetComponent<FranchiseBinding>();
        }

        private void OnEnable()
        {
            summaryBar.Set(binding.id);
            // The audit is taken at the current game time when the panel is enabled and is not
            // refreshed until it is enabled again.
            audit.Setup(FinancialAuditor.AuditFranchise(binding.id, Game.time.current), DateFormats.YM_SHORT, false);
            boxOffice.Set(binding.id);

            movies.SetSource(FranchiseSvc.I.Movies(binding.id));
        }

        public void OnMovieSelected()
        {
            InGameUiManager.I.OpenMovieFile(movies.single);
            movies.Select(null, false);
        }
    }
}
