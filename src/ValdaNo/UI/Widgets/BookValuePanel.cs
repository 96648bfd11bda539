/*
 * On enable, shows the studio's financial score, then has the score service refill one reused
 * string-keyed dictionary with book values that every item widget reads.
 */
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Rules;
using ValdaNo.Services;

using System.Collections.Generic;

using UnityEngine;

namespace ValdaNo.UI {
  public class BookValuePanel : MonoBehaviour {
    public ProgressBarWidget financialScore;
    public List<BookValueItemWidget> items;

    //---

    private readonly Dictionary<string, float> values = new();

    //---

    private void OnEnable()
    {
      financialScore?.Set(Game.studio.finScore);
      ScoreSvc.I.ComputeBookValue(Game.studio, values);
      foreach (var i in items) i.Set(values);
    }

    //---
  }
}
