/*
 * Shows the production length in months: zero when the movie has no size. Otherwise the span from
 * creationDate to endProductionDate is rounded up, so 4.2 months reads as 5.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class ProductionTimeWidget : MonoBehaviour
    {
        public MovieBinding binding;
        
        public LocTextWidget value;

        private void Reset()
        {
            binding = GetComponent<MovieBinding>();
        }

        public void Refresh()
        {
            var months = string.IsNullOrEmpty(binding.movie.size)
                ? 0
                : Mathf.CeilToInt((binding.movie.endProductionDate - binding.movie.creationDate).TotalMonths);
            
            value.SetArgs(months);
        }
    }
}
