/*
 * Shows the bound movie in a MovieWidget whenever the panel is enabled or Refresh is called; with
 * no movie it does nothing and leaves the widget as it was.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    [RequireComponent(typeof(MovieBinding))]
    public class MovieMetricsPanel : MonoBehaviour {
        public MovieBinding binding;

        [Space]
        public MovieWidget movieWidget;

        private void Reset() {
            binding = GetComponent<MovieBinding>();
        }

        private void OnEnable() {
            Refresh();
        }

        public void Refresh() {
            if (binding.movie == null) return;

            movieWidget?.Set(binding.movie.id, null);
        }
    }
}
