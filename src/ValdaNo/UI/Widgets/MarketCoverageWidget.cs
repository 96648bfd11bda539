/*
 * Fills one SegmentCoverageWidget per marketing segment listed in DB, with market-segment-size as
 * each segment's size. Set shows a target value on each segment's first market line and zeros on
 * the rest; SetData later updates those lines and the reach number.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
  public class MarketCoverageWidget : MonoBehaviour
  {
    public NullableWidget nullable;
    [Space]
    public LocTextWidget title;
    public NumberWidget reachRatio;
    [Space]
    public List<SegmentCoverageWidget> segments;

    public void Set(string marketId, List<float> target)
    {
      // A null market returns at once, leaving the widget showing its previous data.
      if (nullable != null && nullable.CheckForNull(marketId))
      {
        return;
      }

      title.Set(marketId, DB.markets);
      reachRatio.Set(0);

      var segmentSize = (float)DB.marketing["market-segment-size"];
      for (int i = 0; i < DB.marketing["segments"].Count; i++)
      {
        var segId = DB.marketing["segments"][i];
        segments[i].SetSegment(segId, segmentSize);
        for (int j = 0; j < segments[i].marketLines.Count; j++)
        {
          segments[i].SetData(j, 0, j == 0 ? target[i] : 0);
        }
      }
    }

    public void Clear(string marketId)
    {
      // Six zeros are passed, so this needs the DB to list at most six segments.
      Set(marketId, new List<float>(new float[6]));
    }

    public void SetData(List<float> current, float reach)
    {
      reachRatio.Set(reach);
      for (int i = 0; i < DB.marketing["segments"].Count; i++)
      {
        for (int j = 0; j < segments[i].marketLines.Count; j++)
        {
          segments[i].SetData(j, j == 0 ? current[i] : 0);
        }
      }
    }
  }
}
