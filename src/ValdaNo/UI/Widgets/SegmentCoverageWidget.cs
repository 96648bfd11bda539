/*
 * Shows market coverage for one segment: a label and icon for the segment, then per market line a
 * current-value filler, a target filler and a target marker, all sharing a scale from zero to the
 * given maximum. The value bar can turn to a success colour once it reaches the target.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ValdaNo.UI.UStyles;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Rules;

#pragma warning disable CS0618 

namespace ValdaNo.UI {
   public class SegmentCoverageWidget : MonoBehaviour {
      /// <summary>
      /// One market line; any of its three parts may be left unassigned.
      /// </summary>
      [Serializable]
      public class Record {
         public RangeFillerWidget value;
         public RangeFillerWidget target;
         public RangeMarkerWidget  marker;
      }

      public LocTextWidget desc;
      public IconWidget    icon;

      [Space]
      public bool colorizeOnTarget = false;
      public ColorSwatch baseColor;
      public ColorSwatch successColor;

      [Space]
      public List<Record> marketLines;
      

      /// <summary>
      /// Call before SetData so the fillers and marker share the same 0..scale range.
      /// </summary>
      public void SetSegment(string segmentId, float scale) {
         desc?.Set(segmentId, MarketingSvc.I);
         icon?.Set(segmentId, MarketingSvc.I, MarketingSvc.I);

         foreach(var record in marketLines) {
            record.value?.SetRange (0, scale);
            record.target?.SetRange(0, scale);
            record.marker?.SetRange(0, scale);
         }
      }

      /// <summary>
      /// The marker always follows the target value.
      /// </summary>
      public void SetData(int marketIdx, float current, float target) {
         var record = this.marketLines[marketIdx];
         record. value?.Set(current);
         record.target?.Set(target);
         record.marker?.Set(target);
      }

      /// <summary>
      /// Updates only the current value; the target stays as last set.
      /// </summary>
      public void SetData(int marketIdx, float current) {
         var record = this.marketLines[marketIdx];
         record.value?.Set(current);

         // Needs record.target assigned, since the comparison reads its current value. Below the
         // target the bar uses baseColor; at or above it, successColor.
         if(colorizeOnTarget && record.value != null) {
            record.value.bar.color = (Color)(current < record.target.current ? baseColor : successColor);
         }
      }
   }
}
