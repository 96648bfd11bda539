/*
 * Shows one audit line's amount, or null when there is no audit or the line is absent.
 */
using UnityEngine;

namespace ValdaNo.UI
{
  public class AuditPropertyWidget : MonoBehaviour {
    public AuditLines line;
    public CurrencyWidget value;

    //---

    public void Set(Audit audit)
    {
      value?.Set(audit != null && audit.items.TryGetValue(line, out var v) ? v : null);
    }
  }
}
