/*
 * Holds the award track that bindings and the nominee window read; binding null clears it.
 */
using UnityEngine;

using ValdaNo.Data;

namespace ValdaNo.UI {
  public class AwardTrackBinder : MonoBehaviour {
    public AwardTrack track { get; private set; }

    //---

    public void Bind(AwardTrack track) { this.track = track; }

    //---
  }
}
