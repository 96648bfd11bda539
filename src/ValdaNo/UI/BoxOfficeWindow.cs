/*
 * Passes a movie to its MovieBinder, where child MovieBinding components read it.
 */
using ValdaNo.UI;
using UnityEngine;

namespace ValdaNo.UI {
public class BoxOfficeWindow : MonoBehaviour {
	public GuiWindow guiWindow;
	public MovieBinder binder;
	public void Bind(PlayerMovie movie) {
		binder.Bind(movie);
	}
}
}
