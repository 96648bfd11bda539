using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Services;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
  /// <summary>
  /// Displays a historical entry for a range insight.
  /// </summary>
  public class RangeInsightFullWidget : MonoBehaviour
  {
    public NullableWidget nullable;
    public IconWidget keyAIcon;
    public LocTextWidget keyALabel;
    public IconWidget keyBIcon;
    public RangeSpreadWidget previousValue;
    public RangeSpreadWidget currentValue;
    public RangeMarkerWidget successMarker;
    public RangeMarkerWidget failureMarker;
    public NumberWidget successValue;
    public NumberWidget failureValue;

    public void Set(string keyA, string keyB, Vector2 previous, Vector2 current, float chosen)
    {
      if (nullable != null && nullable.CheckForNull(keyA))
      {
        return;
      }

      var keyAScop = InsightSvc.I.GetScopes(keyA);
      var keyBScop = InsightSvc.I.GetScopes(keyB);

      keyAIcon?.Set(keyA, keyAScop.scope1, keyAScop.scope2);
      keyALabel?.Set(keyA, keyAScop.scope2);

      keyBIcon?.Set(keyB, keyBScop.scope1, keyBScop.scope2);

      previousValue?.Set(previous.x, previous.y);
      currentValue?.Set(current.x, current.y);

      successMarker?.Set(chosen);
      failureMarker?.Set(chosen);

      successValue?.Set(chosen);
      failureValue?.Set(chosen);

      successMarker?.gameObject.SetActive((chosen >= current.x && chosen <= current.y));
      failureMarker?.gameObject.SetActive((chosen < current.x || chosen > current.y));
    }
  }
}
