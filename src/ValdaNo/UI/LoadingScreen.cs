/*
 * Meets ILoadingScreen without visuals: Show and Hide each only wait for the end of the current
 * frame.
 */
using UnityEngine;
using WelraNix.GameFlow;

namespace ValdaNo.UI {
public class LoadingScreen : MonoBehaviour, ILoadingScreen {
	GameObject ILoadingScreen.gameObject => gameObject;

	public async Awaitable Show() {
		await Awaitable.EndOfFrameAsync();
	}

	public async Awaitable Hide() {
		await Awaitable.EndOfFrameAsync();
	}
}
}
