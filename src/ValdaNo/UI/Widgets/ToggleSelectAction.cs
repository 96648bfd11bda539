/*
 * Switches a toggle on from an event hook, firing its change event if it was off.
 */
using ValdaNo.Messaging;

using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618

namespace ValdaNo.UI {
   public class ToggleSelectAction : MonoBehaviour {
      public void Select(Toggle toggle) { toggle.isOn = true; }
   }
}
