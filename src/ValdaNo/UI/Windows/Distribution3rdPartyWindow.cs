/*
 * Lets the player browse the bound movie's distribution offers, showing each one's release date
 * and fee, and accept one. Bind must come before the window is enabled, since OnEnable reads the
 * movie and shows the first offer. Submit copies the chosen offer onto the movie, starts the
 * third-party promotion and closes the window.
 */
using ValdaNo.Rules;
using UnityEngine;

namespace ValdaNo.UI
{
    public class Distribution3rdPartyWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public MovieBinder binder;

        [Space]
        public MovieWidget movieMetrics;
        public DateWidget releaseDate;
        public NumberWidget fee;

        private int offerIdx;

        private PlayerMovie movie => binder.movie;

        public void Bind(PlayerMovie movie)
        {
            binder.Bind(movie);
        }

        private void OnEnable()
        {
            offerIdx = 0;
            movieMetrics.Set(movie.id, null);
            Refresh();
        }

        public void SelectPrevOffer()
        {
            // Wraps around, so stepping back from the first offer lands on the last.
            offerIdx = offerIdx == 0 ? movie.distributionOffers.Count - 1 : offerIdx - 1;
            Refresh();
        }

        public void SelectNextOffer()
        {
            offerIdx = (offerIdx + 1) % movie.distributionOffers.Count;
            Refresh();
        }

        private void Refresh()
        {
            var offer = movie.distributionOffers[offerIdx];
            releaseDate.Set(offer.at);
            fee.Set(offer.fee);
        }

        public void Submit()
        {
            var offer = movie.distributionOffers[offerIdx];
            movie.distributionFeeRatio = offer.fee;
            movie.SetReleaseDate(offer.at);
            ProductionRules.Start3rdPartyPromotion(movie);
            guiWindow.Destack();
        }
    }
}
