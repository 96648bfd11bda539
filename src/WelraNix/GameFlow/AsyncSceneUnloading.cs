/*
 * Unloads the given scenes one at a time, waiting for each unload to finish before starting the
 * next, and skips any scene that is not currently loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelraNix.GameFlow {
	public class AsyncSceneUnloading : AsyncLoadOp {
		readonly string[] scenes;

		public AsyncSceneUnloading(params string[] scenes) {
			this.scenes = scenes;
		}

		public async override Awaitable Load() {
			foreach (var scene in scenes) {
				await UnloadScene(scene);
			}
		}

		async Awaitable UnloadScene(string scene) {
			Debug.Log($"[LOADER] Unloading scene: '{scene}'");

			var target = SceneManager.GetSceneByName(scene);
			if (target.isLoaded) {
				await SceneManager.UnloadSceneAsync(scene);
			}

			// This runs after every scene, loaded or not, so progress reads 1 once the first scene
			// is handled; with no scenes it is never set.
			progress = 1;
		}
	}
}
