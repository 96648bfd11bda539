/*
 * Summarizes one feature category for the bound movie when Refresh is called: pool use against
 * pool size, category complexity against target complexity, and a warning shown when the category
 * holds an invalid set.
 */
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class FeaturesPanel : MonoBehaviour
    {
        public MovieBinding binding;
        public string category;

        [Space]
        public LocTextWidget pool;
        public LocTextWidget complexity;
        public GameObject invalidWarning;

        private void Reset() => binding = GetComponent<MovieBinding>();

        public void Refresh()
        {
            var movieId = binding.movie.id;
            // Both values go to the localized text as format arguments, use first and size second.
            pool?.SetArgs(FeatureSvc.I.GetPoolUse(movieId, category), FeatureSvc.I.GetPoolSize(movieId));
            complexity?.SetArgs(FeatureSvc.I.ComputeCategoryComplexity(category, movieId), FeatureSvc.I.ComputeTargetComplexity(movieId));
            invalidWarning?.SetActive(FeatureSvc.I.HasInvalidSet(category, movieId));
        }
    }
}
