/*
 * Task lifecycle events: init, start, day and month updates, completion, chaining and abort.
 */
using UnityEngine;

namespace ValdaNo.Tasks {
	public enum TaskEvents { 
		INIT, 
		START, 
		UPDATE_DAY, 
		UPDATE_MONTH, 
		COMPLETE, 
		CHAIN, 
		ABORT
	}
}
