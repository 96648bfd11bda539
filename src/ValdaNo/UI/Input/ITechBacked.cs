/*
 * Widget contract exposing one set-only forceUnlock flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

namespace ValdaNo.UI {
	public interface ITechBacked {
		bool forceUnlock { set; }
	}
}
