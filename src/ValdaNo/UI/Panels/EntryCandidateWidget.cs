/*
 * Shows one franchise entry candidate in a toggle row driven by a selector through IToggleBacked.
 * Set reads the candidate from FranchiseSvc and fills title, popularity, fatigue, movie count,
 * timeout and box office. Value changes reach the callback assigned through onToggleChange.
 */
using System.Linq;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class EntryCandidateWidget : MonoBehaviour, IToggleBacked
    {
        public Toggle toggle;
        public NullableWidget nullable;

        [Space]
        public RawTextWidget title;
        public NumberWidget popularity;
        public NumberWidget fatigue;
        public NumberWidget movieCount;
        public DateWidget timeout;
        public CurrencyWidget boxOffice;

        private UnityAction<bool> callback;

        private void Awake()
        {
            toggle?.onValueChanged.AddListener(v => callback?.Invoke(v));
        }

        public void Set(string candidateId)
        {
            // A null candidate id is handled by the NullableWidget, which stops the rest of Set.
            if (nullable != null && nullable.CheckForNull(candidateId)) return;

            var candidate = FranchiseSvc.I.GetCandidate(candidateId);
            title?.Set(candidate.franchiseTitle);
            popularity?.Set(candidate.popularity);
            fatigue?.Set(candidate.fatigue);
            movieCount?.Set(FranchiseSvc.I.GetMovieCount(candidateId));
            // Date.MinValue marks a candidate with no timeout, and it is passed on as null.
            timeout?.Set(candidate.timeout == Date.MinValue ? null : candidate.timeout);
            // A candidate that is itself a PlayerMovie shows its own box office. Otherwise the
            // franchise's movies are summed, so two movies at 10 and 15 show 25.
            boxOffice?.Set(candidate is PlayerMovie movie ? movie.totalBoxOffice : FranchiseSvc.I.Movies(candidateId).Sum(m => m.totalBoxOffice));
        }

        public bool interactable { get => toggle.interactable; set => toggle.interactable = value; }
        public ToggleGroup group { set => toggle.group = value; }
        UnityAction<bool> IToggleBacked.onToggleChange { set => callback = value; }
        bool IToggleBacked.isOn => toggle.isOn;
        public void ForceToggled(bool state) => toggle.SetIsOnWithoutNotify(state);
    }
}
