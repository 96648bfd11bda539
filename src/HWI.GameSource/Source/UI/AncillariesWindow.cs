using System.Collections.Generic;
using System.Linq;
using ValdaNo.Services;
using UnityEngine;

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

        private Tabs tabPreselection;

        private void OnEnable()
        {
            if (tabPreselection == Tabs.OFFERS)
                tabGroup.InstantSwapTo(offersPanel);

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
            var ids = OfferIds();
            if (offerIdx < ids.Count)
                AncillariesSvc.I.SignHomeEntDeal(ids[offerIdx]);
            Refresh();
        }

        private void Refresh()
        {
            summary.Refresh();
            var ids = OfferIds();
            UiUtils.UpdateTable(offers, offerPrefab, ids.Count, (i, w) => w.Set(ids[i]));
        }

        private List<string> OfferIds()
        {
            var current = AncillariesSvc.I.GetCurrentHomeEntDealId();
            return Game.world.homeEntDeals.Select(d => d.id).Where(id => id != current).ToList();
        }
    }
}
