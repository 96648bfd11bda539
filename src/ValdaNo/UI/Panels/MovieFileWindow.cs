/*
 * Passes a PlayerMovie to the MovieBinder on the same object so the window displays it.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinder))]
    public class MovieFileWindow : MonoBehaviour
    {
        public MovieBinder binder;

        public GuiWindow guiWindow;

        private void Reset() => binder = GetComponent<MovieBinder>();

        public void Bind(PlayerMovie movie) => binder.Bind(movie);
    }
}
