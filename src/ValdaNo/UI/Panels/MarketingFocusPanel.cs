/*
 * Lets the player choose marketing campaigns for a movie, up to its campaign limit, and shows the
 * resulting coverage, total cost and campaigns left. Every selection change runs SignalChange.
 * SignalChange recomputes coverage through MarketingSvc, passes the selection to the movie's
 * campaign list, updates the coverage widgets and then calls Refresh. Refresh sets the cost and
 * the state of the release button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using FuseBox;

using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Services;
using ValdaNo.Tasks;

namespace ValdaNo.UI
{
    public class MarketingFocusPanel : MonoBehaviour
    {
        public MovieBinding binding;

        [Space]
        public CampaignSelector selector;
        public MarketCoverageWidget marketDom;
        public MarketCoverageWidget marketItl;

        [Space]
        public NumberWidget maxCampaigns;
        public NumberWidget leftoverCampaigns;
        public CurrencyWidget campaignCost;

        [Space]
        public Button releaseButton;
        public RectTransform noCashWarning;

        private PlayerMovie movie => binding.movie;

        private void Reset()
        {
            binding = GetComponent<MovieBinding>();
        }

        private void Awake()
        {
            // The source is every task whose template type is "marketing". Together with the
            // listener, it is set once in Awake so enabling again does not add duplicate
            // listeners.
            selector.SetSource(DB.tasks.keys.Where(id => TaskSvc.I.Template(id).type == "marketing"));
            selector.onSelected.AddListener(SignalChange);
        }

        private void OnEnable()
        {
            // Clearing the selection before SignalChange means coverage and the movie's campaigns
            // are recomputed from the cleared selection on each enable.
            selector.Select(null);

            marketDom.Set(movie.marketsSelf.Contains("domestic") ? "domestic" : null, MarketingSvc.I.GetTargets("domestic", movie));
            marketItl.Set(movie.marketsSelf.Contains("international") ? "international" : null, MarketingSvc.I.GetTargets("international", movie));

            SignalChange();

            maxCampaigns?.Set(movie.campaignsCount);
            leftoverCampaigns?.Set(0);

            // The selection is capped at the movie's campaign count.
            selector.maxSelection.active = true;
            selector.maxSelection.value = movie.campaignsCount;

            Refresh();
        }

        public void Refresh()
        {
            int campaignsCount = selector.multi.Count;
            long cost = 0;
            // Sums each selected campaign's cost for this movie; campaigns costing 100 and 250
            // give 350.
            foreach (var campaign in selector.multi) cost += TaskSvc.GetCost(campaign, movie.id);

            campaignCost.Set(cost);

            leftoverCampaigns?.Set(Mathf.Max(0, movie.campaignsCount - campaignsCount));

            // The release button is shown only while the movie's release date is still
            // Date.MinValue.
            releaseButton.gameObject.SetActive(movie.releaseDate == Date.MinValue);
            // With 300 cash and a cost of 350, the button is disabled and the no-cash warning
            // below is shown.
            releaseButton.interactable = campaignsCount >= 0 && campaignsCount <= movie.campaignsCount && cost <= Game.studio.cash;

            noCashWarning.gameObject.SetActive(cost > Game.studio.cash);
        }

        public void SignalChange()
        {
            MarketingSvc.I.ComputeCoverage(movie, selector.multi);
            movie.marketCampaigns.ForceFill(selector.multi);

            // Coverage widgets are refreshed only for markets the movie targets.
            if (movie.marketsSelf.Contains("domestic"))
                marketDom.SetData(MarketingSvc.I.GetCoverage("domestic", movie), MarketingSvc.I.ComputeSelfReach(movie, "domestic"));
            if (movie.marketsSelf.Contains("international"))
                marketItl.SetData(MarketingSvc.I.GetCoverage("international", movie), MarketingSvc.I.ComputeSelfReach(movie, "international"));

            Refresh();
        }
    }
}
