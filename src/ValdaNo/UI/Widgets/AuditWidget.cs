/*
 * Fills one audit column: sets the highlight marker, then clears the movie, date and property
 * widgets when the null checker reports the audit as empty, or otherwise passes them the audit's
 * target id, end date, date format and the whole audit.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ValdaNo.UI {
  public class AuditWidget : MonoBehaviour {
    public NullableWidget nullable;
    [Header("Fields")]
    public DateWidget date;
    public MovieWidget movie;
    public RectTransform highlight;
    [Space]
    public List<AuditPropertyWidget> properties;

    //---

    public void Setup(Audit audit, DateFormats format = DateFormats.YM_SHORT, bool highlight = false)
    {
      if (this.highlight != null) this.highlight.gameObject.SetActive(highlight);
      // With no null checker assigned the else branch always runs, so audit must then be non-null.
      if (nullable != null && nullable.CheckForNull(audit)) {
        movie?.Set(null);
        date?.Set(null);
        foreach (var i in properties) i.Set(null);
      } else {
        movie?.Set(audit.targetId);
        date?.Set(audit.date);
        date?.SetFormat(format);
        foreach (var i in properties) i.Set(audit);
      }
    }

    //---
  }
}
