/*
 * Drives the home-entertainment window. It lists the deal offers other than the current one, a
 * sourcing task panel and a special-edition picker, and passes the player's actions to
 * AncillariesSvc. Refresh rebuilds each part from the service and DB, then SignalChange sets both
 * buttons' interactable state from the current selections. Signing an offer or creating an edition
 * calls Refresh, while starting sourcing only clears the panel and rechecks the buttons.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class AncillariesWindow : MonoBehaviour
    {
        public enum Tabs
        {
            ANY,
            OFFERS
        }

        public GuiWindow guiWindow;

        [Space]
        public TabGroup tabGroup;
        public GuiPanel offersPanel;

        [Space]
        public HomeEntSummaryWidget summary;
        public RectTransform offers;
        public HomeEntDealWidget offerPrefab;

        [Space]
        public TaskConfigPanel sourcing;
        public Button sourcingButton;
        public SpecialEditionSelector specialEditions;
        public MovieSelector specialEditionMovies;
        public Button specialEditionButton;

        /// <summary>
        /// One-shot tab request: PreSelect sets it before the window opens, and OnEnable consumes
        /// it.
        /// </summary>
        private Tabs tabPreselection;

        private void OnEnable()
        {
            if (tabPreselection == Tabs.OFFERS)
                tabGroup.InstantSwapTo(offersPanel);

            // Reset so that later openings keep whatever tab is showing.
            tabPreselection = Tabs.ANY;

            if (!Game.isLoading)
                Refresh();
        }

        public void PreSelect(Tabs tab)
        {
            tabPreselection = tab;
        }

        public void Sign(int offerIdx)
        {
            // This is the same list the offer table was built from, so a row index picks the offer
            // shown in that row. An index past the end signs nothing but still refreshes.
            var ids = OfferIds();
            if (offerIdx < ids.Count)
                AncillariesSvc.I.SignHomeEntDeal(ids[offerIdx]);
            Refresh();
        }

        public void StartSourcing()
        {
            AncillariesSvc.I.StartDealSourcing(sourcing.templateId, sourcing.slots.selected);
            sourcing.Clear();
            SignalChange();
        }

        public void CreateSpecialEdition()
        {
            AncillariesSvc.I.CreateSpecialEdition(specialEditionMovies.single.id, specialEditions.single);
            Refresh();
        }

        private void Refresh()
        {
            summary.Refresh();
            var ids = OfferIds();
            UiUtils.UpdateTable(offers, offerPrefab, ids.Count, (i, w) => w.Set(ids[i]));
            sourcing.AttachToTemplate((string)DB.ancillaries["home-ent-task"]);
            specialEditions.SetSource(DB.ancillaries["special-editions"].keys);
            // Each movie's edition price is read by the movie's size from the selected special
            // edition.
            specialEditionMovies.SetPricing(m => (float)AncillariesSvc.I.GetSpecialEdition(specialEditions.single).price[m?.size]);
            specialEditionMovies.SetSource(AncillariesSvc.I.GetHomeEntCatalog().ToList());
            SignalChange();
        }

        public void SignalChange()
        {
            sourcingButton.interactable = sourcing.isValid;
            // Needs both a movie and an edition picked.
            specialEditionButton.interactable = specialEditionMovies.single != null && specialEditions.single != null;
        }

        private List<string> OfferIds()
        {
            var current = AncillariesSvc.I.GetCurrentHomeEntDealId();
            return Game.world.homeEntDeals.Select(d => d.id).Where(id => id != current).ToList();
        }
    }
}
