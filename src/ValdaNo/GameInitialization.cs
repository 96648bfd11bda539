/*
 * Boots the game. Awake registers this instance, sets the video-setting constraints and hands the
 * loading fader and screen to the loader. Update counts down a minimum splash time, then starts
 * loading the main-loop scene. Next, the method passed to that load call, hides the splash and
 * asks the game state manager to initialise the game.
 */
using WelraNix;
using WelraNix.GameFlow;
using FuseBox;
using QFSW.QC;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo {
	public class GameInitialization : MonoBehaviour {
		public UI.LoadingScreen splashScreen;
		public UI.LoadingScreen loadingScreen;
		public UI.LoadingFader loadingFader;
		public float minDisplayTime = 1f;

		private float timer;

		public static GameInitialization I {
			get;
			private set;
		}

		private void Awake() {
			GameInitialization.I = this;
			
			loadingScreen.gameObject.SetActive(false);

			Application.SetStackTraceLogType(LogType.Exception, StackTraceLogType.ScriptOnly);
			Application.SetStackTraceLogType(LogType.Error, StackTraceLogType.ScriptOnly);

			GameVideoSettings.verbose = false;
			
			GameVideoSettings.verbose = true;
			GameVideoSettings.coroutineRunner = this;
			GameVideoSettings.constrainMinFrameRate = 30;
			GameVideoSettings.constrainRatios = new float[] {
				1.77777777f,
				1.6f,
			};
			GameVideoSettings.constrainMinResolution = new Vector2Int(1024, 768);


			// With the default of 1, the splash stays up for at least one second before loading
			// begins.
			this.timer = this.minDisplayTime;

			Loader.fader = this.loadingFader;
			Loader.defaultScreen = this.loadingScreen;
		}

		private void Start() {
			Application.SetStackTraceLogType(LogType.Exception, StackTraceLogType.ScriptOnly);
			Application.SetStackTraceLogType(LogType.Error, StackTraceLogType.ScriptOnly);
			
			VersionNumber versionNumber = Resources.Load<VersionNumber>("VersionNumber");
			Debug.Log($"[INIT] Starting game (v{versionNumber.version})");
		}

		private void Update () {
			// Unscaled time keeps the countdown running even when the time scale is zero, and
			// clamping at zero lets the equality test below succeed.
			this.timer = Mathf.Max(0, this.timer - Time.unscaledDeltaTime);

			if (this.timer == 0) {
				// Disabling the component stops further Update calls, so the load is started only
				// once.
				this.enabled = false;

				List<AsyncLoadOp> ops = new List<AsyncLoadOp>();
				ops.Add(new AsyncSceneLoading(true, "Core - Main Loop"));

				AwaitableX.Forget(Loader.LoadAsync(ops, null, new System.Action(this.Next)));
			}
		}

		private void Next() {
			splashScreen.gameObject.SetActive(false);
			GameStateManager.I.InitGame();
		}
	}
}
