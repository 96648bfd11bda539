/*
 * Shows an insight pair: the affinity type between two keys as a localised label, each key's name
 * looked up in its second scope, and an affinity icon. Each target widget is optional and skipped
 * when unassigned.
 */
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Rules;
using ValdaNo.Services;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
  /// <summary>
  /// Displays a historical entry for affinity.
  /// </summary>
  public class PairInsightFullWidget : MonoBehaviour
  {
    public NullableWidget nullable;
    public LocTextWidget insightType;
    public LocTextWidget keyALabel;
    public LocTextWidget keyBLabel;
    public AffinityWidget iconWidget;

    private string current;

    public void Set(string keyA, string keyB)
    {
      if (nullable != null && nullable.CheckForNull(keyA))
      {
        return;
      }

      var keyAScopes = InsightSvc.I.GetScopes(keyA);
      var keyBScopes = InsightSvc.I.GetScopes(keyB);

      var type = AffinitySvc.I.GetType(keyA, keyB);
      // The type's name is lowercased and prefixed with Analytics. to form the label key.
      insightType?.Set("Analytics." + type.ToString().ToLowerInvariant());

      keyALabel?.Set(keyA, keyAScopes.scope2);
      keyBLabel?.Set(keyB, keyBScopes.scope2);

      iconWidget?.Set(keyA, keyB);
    }
  }
}
