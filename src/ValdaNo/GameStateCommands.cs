/*
 * Exposes parameterless methods that forward new-session, intro and start-game requests to the
 * game state manager singleton.
 */
using QFSW.QC;
using UnityEngine;

namespace ValdaNo {
	public class GameStateCommands : MonoBehaviour {
		public void CmdNewSession() {
			GameStateManager.I.NewSession();
		}

		public void CmdPlayIntro() {
			GameStateManager.I.PlayIntro();
		}

		public void CmdStartGame() {
			GameStateManager.I.StartGame();
		}
	}
}
