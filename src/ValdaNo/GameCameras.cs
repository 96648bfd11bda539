/*
 * Holds three scene cameras and publishes the latest awakened instance through a static accessor.
 */
using UnityEngine;

namespace ValdaNo {
	public class GameCameras : MonoBehaviour {
		public Camera officeCamera;
		public Camera landingCamera;
		public Camera inGameUiCamera;

		public static GameCameras I {
			get;
			private set;
		}

		private void Awake() {
			GameCameras.I = this;
		}
	}
}
