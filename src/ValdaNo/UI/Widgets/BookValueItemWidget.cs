/*
 * Shows the amount stored under this widget's key, or null when the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.UI
{
  public class BookValueItemWidget : MonoBehaviour {
    public string key;
    public CurrencyWidget value;

    //---

    public void Set(Dictionary<string, float> values)
    {
      value?.Set(values.TryGetValue(key, out var v) ? v : null);
    }
  }
}
