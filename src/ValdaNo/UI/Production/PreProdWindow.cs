/*
 * Hosts the pre-production screen: on enable it shows the bound movie's metrics, switches to the
 * main panel and refreshes. On disable it unbinds the movie and clears the main panel, so the next
 * opening starts from an empty form.
 */
using ValdaNo.UI;
using UnityEngine;

namespace ValdaNo.UI
{
    public class PreProdWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        
        public MovieBinder binder;

        public UnityEngine.Events.UnityEvent onRefresh;
        
        [Space]
        public GuiPanelSwapper panelSwapper;
        public PreProdMainPanel mainPanel;

        public MovieWidget movieMetrics;

        private PlayerMovie movie => binder.movie;

        private void OnEnable()
        {
            movieMetrics.Set(movie.id);
            
            panelSwapper.SwapTo(mainPanel.guiPanel);

            Refresh();
        }

        private void OnDisable()
        {
            binder.Bind(null);

            mainPanel.Clear();
        }

        public void SignalChange()
        {
            Refresh();
        }
        
        /// <summary>
        /// onRefresh listeners run before the metrics widget refreshes.
        /// </summary>
        private void Refresh()
        {
            onRefresh.Invoke();
            
            movieMetrics.Refresh();
        }
    }
}
