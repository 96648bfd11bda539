/*
 * Tracks which tech widget is selected and raises onChange on every change. OnEnable clears the
 * selection, resets each widget's bars and toggle, and connects the widgets to SignalChange. A
 * widget's toggle then reports here through that callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ValdaNo.UI {
	public class TechSelector : MonoBehaviour {
		public string selected { get; private set; }

		public List<TechWidget> widgets;
		
		[Space]
		public UnityEvent onChange;

		private void OnEnable() {
			selected = null;
			foreach (var widget in widgets) {
				widget.Init();
				widget.toggle.isOn = false;
				widget.SetupCallback(SignalChange);
			}
			onChange.Invoke();
		}

		private void OnDisable() {
			selected = null;
			onChange.Invoke();		
		}

		/// <summary>
		/// The caller must be a TechWidget. A toggle turning off sets the selection to null.
		/// </summary>
		public void SignalChange(MonoBehaviour caller) {
			var widget = (TechWidget) caller;
			selected = widget.toggle.isOn ? widget.id : null;
			onChange.Invoke();
		}

		public void Refresh() {
			foreach (var widget in widgets) widget.Refresh();
		}
	}
}
