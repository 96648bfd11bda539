/*
 * Forces the scroll rect back to a fixed normalised position every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
   public class ScrollAreaReset : MonoBehaviour {
      public ScrollRect scroll;
      public Vector2 value;

      void Update() {
         scroll.normalizedPosition = value;
      }
   }
}
