/*
 * WindowBinder holds the ReleaseWindow given to Bind. WindowBinding finds and caches the nearest
 * parent binder, and returns its window on each read.
 */
using UnityEngine;

namespace ValdaNo.UI {
public class WindowBinder : MonoBehaviour {
	public ReleaseWindow window { get; private set; }

	public void Bind(ReleaseWindow window) {
		this.window = window;
	}
}

public class WindowBinding : MonoBehaviour {
	[Header("Auto-Filled")]
	[SerializeField]
	WindowBinder binder;

	public ReleaseWindow Window => Get();

	ReleaseWindow Get() {
		if (binder is null) {
			binder = GetComponentInParent<WindowBinder>();
		}
		return binder.window;
	}
}
}
