/*
 * Shows or hides its own GameObject from a bool.
 */
using UnityEngine;

namespace ValdaNo.UI
{
	public class MarkerImage : MonoBehaviour
	{
		public void Toggle(bool on) => gameObject.SetActive(on);
	}
}
