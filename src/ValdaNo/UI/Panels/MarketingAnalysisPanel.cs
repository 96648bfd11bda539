/*
 * Shows domestic and international marketing coverage for the bound movie. OnEnable only clears
 * both widgets, and they are filled when Display is called. A market that the movie does not
 * target is passed as a null market id.
 */
using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    public class MarketingAnalysisPanel : MonoBehaviour
    {
        public MovieBinding binding;

        [Space]
        public MarketCoverageWidget marketDom;
        public MarketCoverageWidget marketItl;

        private PlayerMovie movie => binding.movie;

        void Reset ()
        {
            binding = GetComponent<MovieBinding>();
        }

        private void OnEnable()
        {
            // "domestic" is passed only if the movie targets it; otherwise the widget is cleared
            // with null.
            marketDom.Clear(movie.marketsSelf.Contains("domestic") ? "domestic" : null);
            marketItl.Clear(movie.marketsSelf.Contains("international") ? "international" : null);
        }

        public void Display()
        {
            marketDom.Set(movie.marketsSelf.Contains("domestic") ? "domestic" : null, MarketingSvc.I.GetTargets("domestic", movie));
            marketItl.Set(movie.marketsSelf.Contains("international") ? "international" : null, MarketingSvc.I.GetTargets("international", movie));
        }

        public void SignalChange()
        {
        }
    }
}
