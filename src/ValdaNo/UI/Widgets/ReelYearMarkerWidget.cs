/*
 * Shows a year number on a label; it exposes its RectTransform for positioning.
 */
using UnityEngine;

using WelraNix.UI;

using DG.Tweening;

namespace ValdaNo.UI {
   public class ReelYearMarkerWidget : MonoBehaviour {
      public RectTransform rt => (RectTransform)transform;
      public RawTextWidget label;

      public void Set(int year) {
         label.Set(year.ToString());
      }
   }
}
