/*
 * Shows one notification, made of a message, an optional icon and an optional click action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
public class NotificationPanel :MonoBehaviour {
	public GuiPanel guiPanel;
	public RawTextWidget message;
	public IconWidget icon;
	public Button clickZone;
	public GameObject clickableMarker;

	Action onClick;


	private void Awake() {
		clickZone?.onClick.AddListener(OnClick);
	}

	/// <summary>
	/// After the callback runs, the current notification is dismissed.
	/// </summary>
	private void OnClick() {
		onClick?.Invoke();
		Services.NotificationSvc.I.DismissCurrent();
	}

	public void Set(string msg, string iconId, System.Action onClick) {
		this.onClick = onClick;
		// Clicking is enabled only when a callback was given, and the marker shows that.
		clickZone.interactable = onClick != null;
		clickableMarker?.SetActive(onClick != null);
		message?.Set(msg);
		// The icon is shown only when an id is filled.
		icon?.gameObject.SetActive(iconId.IsFilled());
		icon?.Set(iconId);
	}
}
}
