/*
 * Refreshes the movie widget and the compatibility matrix from the bound movie when enabled or on
 * Refresh; with no bound movie both are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    [RequireComponent(typeof(MovieBinding))]
    public class MovieSummaryPanel : MonoBehaviour {
        public MovieBinding binding;

        [Space]
        public MovieWidget movieWidget;
        public CompatibilityMatrix compatibilityMatrix;

        /// <summary>
        /// Reset runs in the editor and wires the required MovieBinding on the same object.
        /// </summary>
        private void Reset() {
            binding = GetComponent<MovieBinding>();
        }

        private void OnEnable() {
            Refresh();
        }

        public void Refresh() {
            if (binding.movie == null) return;

            movieWidget?.Set(binding.movie.id, null);
            compatibilityMatrix?.Set(binding.movie);
        }
    }
}
