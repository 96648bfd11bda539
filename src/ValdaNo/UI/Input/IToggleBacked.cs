/*
 * Interactable toggle contract: the Unity ToggleGroup and the change callback are set-only, isOn
 * is readable, and the state can be forced.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace ValdaNo.UI {
	public interface IToggleBacked : IInteractable {
		ToggleGroup group { set; }
		UnityAction<bool> onToggleChange { set; }
		bool isOn { get; }
		void ForceToggled(bool state);
	}
}
