/*
 * Shows a recorded range insight: icons and a label for two keys, the previous and current ranges,
 * and the chosen value on both a success and a failure marker. Only the marker matching the
 * outcome stays active.
 */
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

      var keyAScopes = InsightSvc.I.GetScopes(keyA);
      var keyBScopes = InsightSvc.I.GetScopes(keyB);

      keyAIcon?.Set(keyA, keyAScopes.scope1, keyAScopes.scope2);
      keyALabel?.Set(keyA, keyAScopes.scope2);

      keyBIcon?.Set(keyB, keyBScopes.scope1, keyBScopes.scope2);

      previousValue?.Set(previous.x, previous.y);
      currentValue?.Set(current.x, current.y);

      successMarker?.Set(chosen);
      failureMarker?.Set(chosen);

      successValue?.Set(chosen);
      failureValue?.Set(chosen);

      // Success means chosen lies within current, both ends included: with current (2, 5), 5
      // succeeds and 5.1 fails. The two conditions are exact opposites, so exactly one marker is
      // active.
      successMarker?.gameObject.SetActive((chosen >= current.x && chosen <= current.y));
      failureMarker?.gameObject.SetActive((chosen < current.x || chosen > current.y));
    }
  }
}
