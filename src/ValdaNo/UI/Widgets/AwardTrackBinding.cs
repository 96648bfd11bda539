/*
 * Gives a widget the award track of the nearest parent binder, finding that binder once and
 * caching it, and yields null when none exists.
 */
using UnityEngine;

using ValdaNo.Data;

namespace ValdaNo.UI {
  public class AwardTrackBinding : MonoBehaviour {
    [Header("Auto-Filled")]
    [SerializeField]
    private AwardTrackBinder binder;

    //---

    public AwardTrack track { get { return Get(); } }

    //---

    private AwardTrack Get() {
      if (binder is null) binder = GetComponentInParent<AwardTrackBinder>();

      return binder?.track;
    }

    //---
  }
}
