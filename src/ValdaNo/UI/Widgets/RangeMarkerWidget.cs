/*
 * Places a marker horizontally inside an area rect in proportion to a value within a range,
 * vertically centred on the area. Positions are computed in root space, with caps inset from both
 * ends. While the widget has zero scale, placement is postponed and retried every frame.
 */
using UnityEngine;

using WelraNix.UI;

using DG.Tweening;

namespace ValdaNo.UI {
   [RequireComponent(typeof(RectTransform))]
   public class RangeMarkerWidget : MonoBehaviour {
      /// <summary>
      /// Defaults from Reset assume the marker is a direct child of the area.
      /// </summary>
      public RectTransform area;
      public RectTransform marker;
      public Vector2 range = new Vector2(0,1);
      public Vector2 caps  = new Vector2(0,0);

      /// <summary>
      /// Serialized so the value can be edited in the inspector; OnValidate repositions the marker
      /// when it changes.
      /// </summary>
      [Space, SerializeField]
      float at;

      /// <summary>
      /// Set by DetectZeroScale, so Update keeps retrying Refresh until a layout with non-zero
      /// scale exists.
      /// </summary>
      bool pending = false;

      void Reset() {
         area   = transform.parent as RectTransform;
         marker = transform as RectTransform;
      }

      void OnValidate() {
         if(marker == null || area == null) return;
         Set(at);
      }

      void Update() {
         if(pending) Refresh();
      }

      void Refresh() {
         if(DetectZeroScale(out pending)) return;

         float pad = 0;
         float start = marker.GetRootSpaceOffset(caps.x, OffsetAxis.HORIZONTAL);
         float end   = marker.GetRootSpaceOffset(caps.y, OffsetAxis.HORIZONTAL);
            

         // The value is normalised and clamped, e.g. range (0,10): at 5 gives 0.5, at 25 gives 1,
         // at -3 gives 0.
         float at01 = Mathf.Clamp((at - range.x)/(range.y - range.x), 0, 1);

         Rect areaBounds = area.GetRootSpaceRect();

         // Example: area width 200 with 10 px caps on each side leaves 180; at01 0.5 puts the
         // marker at area.x + 90 + 10.
         float total = areaBounds.width - start - end;
         float width = total - pad;
         
         marker.SetRootSpacePosition(new Vector3(areaBounds.x + at01 * width + start, areaBounds.y +areaBounds.height * .5f));
      }

      bool DetectZeroScale(out bool isZeroScale) => isZeroScale = (transform.lossyScale.x == 0 || transform.lossyScale.y == 0);
      public void Set(float at) {
         this.at = at;
         Refresh();
      }
      public void SetRange(float min, float max) {
         this.range = new Vector2(min, max);
         this.Refresh();
      }
   }
}
