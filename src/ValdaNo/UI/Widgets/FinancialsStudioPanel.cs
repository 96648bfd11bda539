/*
 * Shows the studio's results as up to ten columns, one per month, quarter or year, ending at the
 * current game time. Enabling the panel or changing the periodicity rebuilds the audits: the
 * recent window is sliced into intervals, each interval is audited, and the panel hands itself to
 * the virtual list. The list then asks for the count and fills each column with an audit, a date
 * format and a year-highlight flag.
 */
using System;
using System.Collections.Generic;

using ValdaNo.Services;

using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI {
  public class FinancialsStudioPanel : MonoBehaviour, VirtualList.IListSource {
    public VirtualList.VirtualHorizontalList virtualList;
    public ScrollRect scrollRect;
    [Space]
    [FormerlySerializedAs("tableSize")]
    public int minColumnsCount = 3;
    [Space]
    public DateFormats yearlyFormat = DateFormats.Y_NUM;
    public DateFormats quarterlyFormat = DateFormats.YQ_SHORT, monthlyFormat = DateFormats.YM_SHORT;
    public Date.Periodicity periodicity = Date.Periodicity.Quarterly;

    //---

    private readonly List<Audit> audits = new();
    private readonly (Date from, Date to)[] sliceBuffer = new (Date, Date)[1000];

    //---

    private void OnEnable() { UpdateContents(); }

    //---

    public void SetMonthly() { SetPeriodicity(Date.Periodicity.Monthly); }

    public void SetQuarterly() { SetPeriodicity(Date.Periodicity.Quarterly); }

    public void SetYearly() { SetPeriodicity(Date.Periodicity.Yearly); }

    //---

    private void SetPeriodicity(Date.Periodicity periodicity) {
      // Skips the rebuild when the periodicity is unchanged.
      if (this.periodicity == periodicity) return;
      this.periodicity = periodicity;
      UpdateContents();
    }

    //---

    private void UpdateContents() {
      var studio = Game.studio;
      audits.Clear();
      // The window starts a fixed span before the current time, and the span depends on the
      // periodicity; an unknown periodicity throws.
      Date minSlice = periodicity switch {
          Date.Periodicity.Monthly => GameTimeSvc.I.current - new Duration(0, 9, 0, 0, 0.0f),
          Date.Periodicity.Quarterly => GameTimeSvc.I.current - new Duration(0, 29, 0, 0, 0.0f),
          Date.Periodicity.Yearly => GameTimeSvc.I.current - new Duration(9, 0, 0, 0, 0.0f),
          _ => throw new ArgumentOutOfRangeException()
      };
      // Clamps the start so it never falls before the start of time, for example early in a game.
      minSlice = new Date(Mathf.Max(Date.StartOfTime.TotalHours, minSlice.TotalHours));
      // Slice fills the buffer from index zero and returns how many intervals it wrote.
      var max = Date.Slice(minSlice, GameTimeSvc.I.current, periodicity, sliceBuffer);
      // Keeps only the newest ten intervals: with 13 slices, indices 3 to 12 are audited, oldest
      // first.
      for (var i = Mathf.Max(0, max - 10); i < max; ++i) {
        var interval = sliceBuffer[i];
        audits.Add(FinancialAuditor.AuditStudio(studio, interval.from, interval.to));
      }

      virtualList.SetSource(this);
      if (scrollRect != null) StartCoroutine(UiUtils.ResetScrollPos(scrollRect));
    }

    //---

    private DateFormats SelectDateFormat(Date.Periodicity periodicity) => periodicity switch {
        Date.Periodicity.Monthly => monthlyFormat,
        Date.Periodicity.Quarterly => quarterlyFormat,
        Date.Periodicity.Yearly => yearlyFormat,
        _ => DateFormats.YM_TXT
    };

    //---

    int VirtualList.IListSource.Count => Mathf.Max(audits.Count, minColumnsCount);

    //---

    void VirtualList.IListSource.SetItem(GameObject view, int index) {
      var widget = view.GetComponent<AuditWidget>();
      // The year is highlighted on the first month, on the first quarter, or on a year divisible
      // by ten; padding columns never highlight.
      var showYear = false;
      if (index < audits.Count) {
        var d = audits[index].date;
        switch (periodicity) {
          case Date.Periodicity.Monthly: showYear = d.Month == 1; break;
          case Date.Periodicity.Quarterly: showYear = d.Quarter == 1; break;
          case Date.Periodicity.Yearly: showYear = d.Year % 10 == 0; break;
        }
      }
      // Padding indices get a null audit, which the widget shows as an empty column.
      widget.Setup(index < audits.Count ? audits[index] : null, SelectDateFormat(periodicity), showYear);
    }

    //---
  }
}
