/*
 * Runs a list of load operations in order behind an optional loading screen and fader. The static
 * fields are shared across calls. currentScreen keeps the screen that is showing, so a chained
 * call followed by another call using the same screen does not fade again. A call swaps in the
 * screen, runs the operations, and pads the time up to minDelay. It then hides the screen, fires
 * onFinish and, unless chained, tears down the screen before firing onExit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace WelraNix.GameFlow {
	public static class Loader {
		/// <summary>
		/// Only non-null between calls when the previous call was chained; a non-chained call
		/// clears it at the end.
		/// </summary>
		static ILoadingScreen currentScreen;

		public static ILoadingFader fader;
		public static ILoadingScreen defaultScreen;

		public static async Awaitable LoadAsync(List<AsyncLoadOp> sequence, Action onFinish = null, Action onExit = null, ILoadingScreen screen = null, bool chained = false, float minDelay = 0) {
			Debug.Log($"[LOADER] Starting sequence");
			var start = Time.realtimeSinceStartup;

			screen ??= defaultScreen;
			// Fades only when switching screens: if a chained call left this same screen active,
			// both fades are skipped.
			var hasFading = fader != null && screen != currentScreen;
			if (hasFading) await fader.FadeOut();
			currentScreen?.gameObject.SetActive(false);
			screen?.gameObject.SetActive(true);
			currentScreen = screen;
			if (hasFading) await fader.FadeIn();

			if (screen != null) {
				await screen.Show();
			}

			Debug.Log($"[LOADER] Starting operations");
			foreach (var operation in sequence) {
				await operation.Load();
			}
			Debug.Log($"[LOADER] Ending operations");

			var elapsed = Time.realtimeSinceStartup - start;
			if (elapsed < minDelay) {
				// Example: minDelay 2 and elapsed 0.5 gives delta 1.5, so it waits 1500 ms; an
				// empty sequence still waits out the full minDelay.
				var delta = minDelay - elapsed;
				Debug.Log($"[LOADER] Waiting (min delay: {minDelay}s, wait time: {delta}s)");
				await Task.Delay((int)(delta * 1000));
			}

			if (screen != null) {
				await screen.Hide();
			}

			// When chained, the fader and screen stay up so the next call can carry on without
			// flicker.
			if (fader != null && !chained) {
				await fader.FadeOut();
			}

			Debug.Log($"[LOADER] Publishing READY event");
			// Runs before the screen is deactivated and before the final FadeIn, so with a fader
			// set and not chained it runs between the two fades.
			onFinish?.Invoke();

			if (!chained) {
				screen?.gameObject.SetActive(false);
				currentScreen = null;
			}

			if (fader != null && !chained) {
				await fader.FadeIn();
			}
			Debug.Log($"[LOADER] Ending sequence");

			onExit?.Invoke();
		}
	}
}
