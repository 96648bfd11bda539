/*
 * Interactable widget backed by a button, with a set-only click callback and a way to force its
 * toggled state.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using TMPro;

namespace ValdaNo.UI {
	public interface IButtonBacked : IInteractable {
		Action onButtonClick { set; }
		// Methods
		void ForceToggled(bool state);
	}
}
