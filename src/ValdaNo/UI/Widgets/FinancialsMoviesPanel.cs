/*
 * Supplies the horizontal virtual list with one audit column per studio movie, each covering the
 * span from the movie's creation date to the current game time, rebuilt on every enable.
 */
using System.Collections.Generic;

using ValdaNo.Services;

using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
  public class FinancialsMoviesPanel : MonoBehaviour, VirtualList.IListSource, ITabNotify {
    public VirtualList.VirtualHorizontalList virtualList;
    public ScrollRect scrollRect;
    public int minColumnsCount = 3;

    //---

    private readonly List<Audit> audits = new();
    private PlayerMovie selectedMovie;

    //---

    private void OnEnable() { UpdateContents(); }

    //---

    public void StateChanged(bool isActive) { }

    //---

    private void UpdateContents() {
      audits.Clear();
      foreach (var movie in Game.studio.Movies()) {
        audits.Add(FinancialAuditor.AuditMovie(movie, Game.time.current));
      }

      virtualList.SetSource(this);
      if (scrollRect != null) StartCoroutine(UiUtils.ResetScrollPos(scrollRect));
    }

    //---

    int VirtualList.IListSource.Count => Mathf.Max(audits.Count, minColumnsCount);

    //---

    void VirtualList.IListSource.SetItem(GameObject view, int index) {
      var widget = view.GetComponent<AuditWidget>();
      // Indices past the last audit are padding columns up to minColumnsCount and get a null
      // audit, which the widget shows as empty. With two movies and the default of three, index 2
      // is padding.
      widget.Setup(index < audits.Count ? audits[index] : null);
    }

    //---
  }
}
