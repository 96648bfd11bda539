/*
 * Recomputes the bound movie's production budget through ProductionRules and shows
 * fullProductionBudget as currency. The budget is recomputed on every Refresh, so the figure
 * follows the current choices.
 */
using ValdaNo.Rules;
using UnityEngine;
using UnityEngine.Serialization;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class ProductionCostWidget : MonoBehaviour
    {
        public MovieBinding binding;

        public CurrencyWidget value;
        
        private void Reset()
        {
            binding = GetComponent<MovieBinding>();
        }

        public void Refresh()
        {
            ProductionRules.ComputeProdBudget(binding.movie);
            value.Set((float)binding.movie.fullProductionBudget);
        }
    }
}
