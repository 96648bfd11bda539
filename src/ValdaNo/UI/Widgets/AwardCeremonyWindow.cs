/*
 * Presents the outcome of an award track when enabled: title, a description formatted with the
 * ceremony year and award name, the statue image and the winning movie. Disabling clears the
 * binder.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    public class AwardCeremonyWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public AwardTrackBinder binder;

        [Space]
        public LocTextWidget title;
        public LocTextWidget desc;
        public ImageWidget statue;
        public AwardCandidateWidget winner;

        private AwardTrack track => binder.track;

        private void OnEnable()
        {
            var awardName = LocSvc.I.Get(track.awardId, DB.awards);
            title?.Set(track.awardId, DB.awards);
            desc?.SetArgs(track.ceremony.Year, awardName);
            statue?.Set(AwardsSvc.I[track.awardId].statueImage, ImgDB.ui);
            winner?.Set(track.winnerId, track.awardId);
        }

        /// <summary>
        /// The binding is cleared so the next ceremony binds afresh.
        /// </summary>
        private void OnDisable() => binder.Bind(null);
    }
}
