/*
 * Lets the player split a planning allocation across three sliders and pick features for the bound
 * movie. steps chooses whether the sliders map to the production or post-production planning
 * types. Slider changes run SignalPlanningChange, which totals the values, checks them against the
 * allowed range, stacks the progress bars and stores them in movie.planning. Feature-set and
 * feature selections sync into movie.featureIds and relock the list once the feature pool is used
 * up. Submit writes the plan, debits the cost of the selected features and starts the next
 * production stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;
using ValdaNo.UI.UStyles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class ProductionPlanningPanel : MonoBehaviour
    {
        public MovieBinding binding;

        public FeaturesPanel featuresPanel;
        public FeatureSetSelector featureSets;
        public FeatureSelector featureList;
        public GameObject emptyListMarker;

        [Header("Settings")]
        [FormerlySerializedAs("type")]
        public PlanningSteps steps;
        
        /// <summary>
        /// Allowed range for the sum of the three slider values times step; the next button is only
        /// enabled inside it.
        /// </summary>
        public float maxAllocation = 100;
        public float minAllocation;
        public float step = 1;
        
        public ColorSwatch errorColor;

        [Header("References")]
        public List<Item> items;

        public LocTextWidget allocationTotal;
        public LocTextWidget errorTextLocalized;
        
        public Button nextButton;
        
        [Space]
        public UnityEvent onChange;

        /// <summary>
        /// Colour of the total label before Awake tints it, restored whenever the total becomes
        /// valid.
        /// </summary>
        private Color totalValueFieldBaseColor;

        /// <summary>
        /// Reused list holding the feature ids of the selected set, refilled on each set change.
        /// </summary>
        private readonly List<string> buffer = new();

        #region Get / Set

        private PlayerMovie movie => binding?.movie;

        #endregion

        public void Awake()
        {
            if (allocationTotal != null)
                totalValueFieldBaseColor = allocationTotal.GetColor();

            allocationTotal.SetColor(errorColor);

            featureSets.onSelected.AddListener(() => { SignalFeatureSetChange(); });
            featureList.onSelected.AddListener(() => { SignalFeatureChange(); });
        }

        /// <summary>
        /// Entries pair by index with items, so items must hold at least three entries.
        /// </summary>
        private readonly PlanningTypes[] prod = new[]
            { PlanningTypes.Writing, PlanningTypes.Costume, PlanningTypes.SetDesign };

        private readonly PlanningTypes[] post = new[]
            { PlanningTypes.SpecialEffect, PlanningTypes.Sound, PlanningTypes.Editing };

        private PlanningTypes[] types => steps == PlanningSteps.Production ? prod : post;

        /// <summary>
        /// Latest slider value times step for each of the three items.
        /// </summary>
        private readonly float[] current = new float[3];

        /// <summary>
        /// Sources are cleared and the sliders rebuilt before the two handlers run, so the total
        /// and the feature list reflect the fresh state.
        /// </summary>
        public void OnEnable()
        {
            featureList.Clear();
            featureSets.Clear();

            if (errorTextLocalized != null)
                errorTextLocalized.SetArgs(minAllocation.ToString("N0"), maxAllocation.ToString("N0"));

            // Prepare sliders
            for (var i = 0; i < 3; i++)
                current[i] = InitItem(items[i], types[i]);

            featureList.SetMovie(movie);

            SignalFeatureSetChange();
            SignalPlanningChange();
        }

        /// <summary>
        /// Removes the listeners that InitItem adds, so re-enabling does not stack duplicate
        /// handlers on the sliders.
        /// </summary>
        public void OnDisable()
        {
            for (var i = 0; i < 3; i++)
                items[i].slider.onValueChanged.RemoveAllListeners();
        }

        /// <summary>
        /// Puts the slider at its midpoint without firing events and hooks it to
        /// SignalPlanningChange. It sets up the progress bar with 0, maxAllocation and a third of
        /// maxAllocation, and shows the insight range for the movie's genres, keyed by the
        /// lowercased type name such as "setdesign".
        /// </summary>
        private float InitItem(Item item, PlanningTypes type)
        {
            var slider = item.slider;
            
            slider.SetValueWithoutNotify((slider.minValue + slider.maxValue) * 0.5f);
            
            slider.onValueChanged.AddListener(value => { SignalPlanningChange(); });
            
            item.progress?.Set(0, maxAllocation, maxAllocation / 3);

            var range = InsightSvc.I.GetRange(movie.genre01, movie.genre02, type.ToString().ToLowerInvariant());
            item.range.Set(range.Item1, range.Item2);

            return item.slider.value;
        }

        public void Submit()
        {
            for (var i = 0; i < 3; i++)
            {
                movie.planning[types[i]] = items[i].slider.value * step;
            }

            // Only features whose set belongs to the features panel's category are charged, each
            // priced for the movie's size.
            var cost = movie.featureIds.Where(id => FeatureSvc.I.GetSet(FeatureSvc.I[id].setId).category == featuresPanel.category).Sum(
                id => FeatureSvc.I.GetCost(id, movie.size)
                );

            movie.books["production"][GlobalAccounts.Production].Debit(cost);

            // Production leads to ProductionRules.StartProduction and PostProduction to
            // StartFilming.
            switch (steps)
            {
                case PlanningSteps.Production:
                    ProductionRules.StartProduction(movie);
                    break;
                case PlanningSteps.PostProduction:
                    ProductionRules.StartFilming(movie);
                    break;
            }
        }

        #region From Data to Features

        private void SignalFeatureSetChange()
        {
            var setId = featureSets.single;
            
            buffer.ForceFill(FeatureSvc.I.bySets[setId]);

            featureList.SetSource(buffer, true);

            featureList.SetDisabled(
                buffer.Where(f => !FeatureSvc.I.IsAvailable(f))
                , false
            );

            if (emptyListMarker != null)
                emptyListMarker.SetActive(!featureSets.hasSelection);
            
            // Reselects every feature already on the movie, so the list shows the stored choices
            // for this set.
            movie.featureIds.ForEach(id => featureList.Select(id, false));

            RecomputeLocks();
        }

        #endregion

        #region From Feature List to Data

        /// <summary>
        /// Syncs only the features of the shown set: selected ones are added once and unselected
        /// ones removed. Features from other sets stay on the movie.
        /// </summary>
        private void SignalFeatureChange()
        {
            featureList.source.Where(id => featureList.multi.Contains(id)).ForEach(id => { movie.featureIds.AddUnique(id); });
            featureList.source.Where(id => !featureList.multi.Contains(id)).ForEach(id => { movie.featureIds.Remove(id); });

            RecomputeLocks();
            
            featuresPanel.Refresh();
            featureSets.Refresh();
        }

        /// <summary>
        /// The pool counts as full when its size is at most the use in this category, for example
        /// size 3 and use 3. All unselected features in the list are then locked. Otherwise null is
        /// passed.
        /// </summary>
        private void RecomputeLocks()
        {
            var poolFull = FeatureSvc.I.GetPoolSize(movie.id) <= FeatureSvc.I.GetPoolUse(movie.id, featuresPanel.category);
            featureList.SetLocked(poolFull ? featureList.source.Where(id => !movie.featureIds.Contains(id)) : null);
        }

        #endregion

        /// <summary>
        /// Example with step 1 and sliders at 30, 40 and 20: the total is 90, which is valid for a
        /// range of 0 to 100. The bars are stacked, showing 30, 70 and 90.
        /// </summary>
        private void SignalPlanningChange()
        {
            var total = 0f;

            // Update current values
            for (var i = 0; i < 3; i++)
            {
                current[i] = items[i].slider.value * step;
                total += current[i];
            }

            var isValid = total >= minAllocation && total <= maxAllocation;

            // Refresh graph
            var accum = 0f;
            for (var i = 0; i < 3; i++)
            {
                items[i].progress?.Set(current[i] + accum);
                accum += current[i];
            }

            allocationTotal.SetArgs(total);
            allocationTotal.SetColor(isValid ? totalValueFieldBaseColor : errorColor);

            nextButton.interactable = isValid;

            if (errorTextLocalized != null)
                errorTextLocalized.gameObject.SetActive(!isValid);

            // Store values
            for (var i = 0; i < 3; i++)
                movie.planning[types[i]] = items[i].slider.value * step;

            featureList.Refresh();
            featuresPanel.Refresh();
            featureSets.Refresh();
            onChange.Invoke();
        }
        
        [Serializable]
        public struct Item
        {
            public Slider slider;
            public RangeSpreadWidget range;
            public ProgressBarWidget progress;
        }
    }
}
