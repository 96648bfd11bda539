/*
 * Stretches a bar across part of an area rect to show a from–to interval within a range, in root
 * space. It also works as a live control over a pair of floats. Set and SetRange store values and
 * redraw, postponing the redraw while the widget has zero scale. Writing display draws an interval
 * directly without storing it.
 */
using UnityEngine;

using WelraNix.UI;

using DG.Tweening;
using WelraNix.UI.LiveControls;

using WelraNix;
using UnityEngine.Internal;

namespace ValdaNo.UI {
   [RequireComponent(typeof(RectTransform))]
   public class RangeSpreadWidget : MonoBehaviour, ILiveControl<(float, float)> {
      public RectTransform area;
      public RectTransform bar;
      [Space]
      public Vector2 range = new Vector2(0,1);
      public Vector2 caps  = new Vector2(0,0);

      [Header("FX")]
      public LiveControlProfile fxProfile;

      /// <summary>
      /// Serialized test values, so the interval can be previewed in the editor through OnValidate.
      /// </summary>
      [Header("Test"),SerializeField]
      float from = 0;
      [SerializeField]
      float to = 1;

      bool pending = false;

      public ILiveControlState state { get; } = new LiveControlStateFlt();

      LiveControlProfile ILiveControl.profile => fxProfile;
      Transform ILiveControl.transform => base.transform;
      public (float, float) value => (from, to);
      /// <summary>
      /// Draws the given pair at once, without storing it in from/to and without the zero-scale
      /// check.
      /// </summary>
      public (float, float) display { set => Show(value.Item1, value.Item2); }

      /// <summary>
      /// Always false, so the control never reports itself as empty.
      /// </summary>
      public bool isNull => false;

      void Reset() {
         area   = transform.parent as RectTransform;
         bar    = transform as RectTransform;
      }

      void OnValidate() {
         if(bar == null || area == null) return;
         Set(from, to);
      }

      void Update() {
         if(pending) Refresh();
      }

      void Refresh() {
         if(DetectZeroScale(out pending)) return;

         Show(from, to);
      }

      void Show(float from, float to) { 
         float start = bar.GetRootSpaceOffset(caps.x, OffsetAxis.HORIZONTAL);
         float end   = bar.GetRootSpaceOffset(caps.y, OffsetAxis.HORIZONTAL);

         Rect areaBounds = area.GetRootSpaceRect();

         float total = areaBounds.width - start - end;

         // The lower end is clamped only at 0 and the upper end only at 1. Example: range (0,100),
         // from 25, to 75 gives 0.25 and 0.75.
         float from01   = Mathf.Max(0,  (from - range.x) / (range.y - range.x));
         float to01 = Mathf.Min(1,  (to   - range.x) / (range.y - range.x));



         // With no caps and area width 200, the 0.25–0.75 case starts at area.x + 50 and has width
         // 200 − 50 − 50 = 100, keeping the area's full height.
         Rect barRoot = new Rect(areaBounds.x  + from01 * total, 
                                 areaBounds.y, 
                                 areaBounds.width - from01 * total - (1 - to01) * total, 
                                 areaBounds.height);

         bar.SetRootSpaceRect(barRoot);
      }
      bool DetectZeroScale(out bool isZeroScale) => isZeroScale = (transform.lossyScale.x == 0 || transform.lossyScale.y == 0);
      public void Set(float from, float to) {
         this.from = from; this.to = to; Refresh();
      }
      public void SetRange(float min, float max) {
         this.range = new Vector2(min, max);
         this.Refresh();
      }
   }
}
