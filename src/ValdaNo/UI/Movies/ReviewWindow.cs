/*
 * Holds a window, a movie binder and a review panel; Bind passes the movie to the binder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
	public class ReviewWindow : MonoBehaviour {
		public GuiWindow guiWindow;
		
		public MovieBinder binder;

		[Space]
		public ReviewPanel reviewPanel;
														
		public void Bind(PlayerMovie movie) => binder.Bind(movie);
		public void Open() {
		}
	}
}
