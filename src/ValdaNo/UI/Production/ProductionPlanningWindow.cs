using UnityEngine;


namespace ValdaNo.UI
{
    /// <summary>
    /// Exposes binding a movie to the planning window's binder.
    /// </summary>
    public class ProductionPlanningWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public MovieBinder binder;

        public void Bind(PlayerMovie movie)
        {
            binder.Bind(movie);
        }
    }
}
