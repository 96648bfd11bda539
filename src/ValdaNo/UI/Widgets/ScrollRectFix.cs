/*
 * Pins a RectTransform's top and/or bottom offsets to stored values every frame, undoing any
 * change made elsewhere during the frame.
 */
using UnityEngine;

using WelraNix.UI;

using DG.Tweening;

namespace ValdaNo.UI {
   [RequireComponent(typeof(RectTransform))]
   public class ScrollRectFix : MonoBehaviour {
      public bool lockOffsetTop = false;
      public bool lockOffsetBottom = false;

      public float offsetTop = 0;
      public float offsetBottom = 0;

      RectTransform rt;

      /// <summary>
      /// Editor reset captures the current offsets as the values to lock to.
      /// </summary>
      void Reset() {
         rt = (RectTransform)transform;
         offsetTop = rt.offsetMax.y;
         offsetBottom = rt.offsetMin.y;
      }

      void Awake() { 
         rt = (RectTransform)transform;
      }

      void Update() {
         if(lockOffsetTop) rt.offsetMax = new Vector2(rt.offsetMax.x,  offsetTop);
         if(lockOffsetBottom) rt.offsetMin = new Vector2(rt.offsetMin.x,  offsetBottom);
      }
   }
}
