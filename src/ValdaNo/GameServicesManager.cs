/*
 * On Start, registers the assigned incident manager and then the task manager with the core loop
 * bus singleton, which must already be set.
 */
using WelraNix.Incidents;
using ValdaNo.Messaging;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo {
	public class GameServicesManager : MonoBehaviour {
		[Header("Timed Events Queue")]
		public TaskManager taskManager;
		public IncidentManager incidentManager;

		private void Start() {
			CoreLoopBus.I.Register(this.incidentManager);
			CoreLoopBus.I.Register(this.taskManager);
		}
	}
}
