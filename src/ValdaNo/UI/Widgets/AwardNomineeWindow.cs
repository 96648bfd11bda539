/*
 * Shows the nomination outcome for the award track held by the binder. On enable it fills the
 * title and description from the award's localized data, shows success or failure, and builds one
 * candidate row per nominee. Disabling unbinds the track, so a track must be bound before every
 * enable.
 */
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;

using System.Linq;

namespace ValdaNo.UI
{
	public class AwardNomineeWindow : MonoBehaviour
	{
    public GuiWindow guiWindow;
    public AwardTrackBinder binder;
    [Space]
    public LocTextWidget title;
    public LocTextWidget desc;
    public GameObject success;
    public GameObject failure;
    public AwardCandidateWidget nomineePrefab;
    public RectTransform nominees;

    //---

    private AwardTrack track { get { return binder.track; } }

    //---

    private void OnEnable()
    {
      var award = AwardsSvc.I[track.awardId];
      var awardLocation = LocSvc.I.Get(track.awardId, DB.awards);
      title?.Set(award.nominationTitleKey, DB.awards);
      desc?.SetArgs(track.ceremony.Year, awardLocation);
      // Success means at least one nominee id resolves to a player movie; an empty nominee list
      // shows failure.
      var success = track.nominees.Any(id => MoviesSvc.I[id] is PlayerMovie);
      this.success.SetActive(success);
      this.failure.SetActive(!success);
      UiUtils.UpdateTable(nominees, nomineePrefab, track.nominees.Count, (i, w) => w.Set(track.nominees[i], track.awardId));
    }

    //---

    private void OnDisable() { binder.Bind(null); }

    //---
  }
}
