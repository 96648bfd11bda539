/*
 * Shows the current deal and rebuilds a list of attribute rows, ranked by the physical home-video
 * revenue each attribute earned over a one-month window. Each call to Refresh destroys the
 * previous rows and creates new ones from the prefab. Each row is given its attribute's level in
 * the current deal as its score.
 */
namespace ValdaNo.UI {
    using System.Collections.Generic;
    using System.Linq;
    using FuseBox;
    using UnityEngine;
    using UnityEngine.UI;
    using Data;
    using Services;
    using Accounting;

    public class HomeEntSummaryWidget : MonoBehaviour {
        public HomeEntDealWidget deal;
        public RectTransform attributes;
        public HomeEntDealAttributeWidget attributePrefab;
        /// <summary>
        /// This buffer is reused across refreshes and holds an (attribute id, revenue, score) entry
        /// per attribute until sorting.
        /// </summary>
        private readonly List<(string, float, int)> buffer = new List<(string, float, int)>();

        public void Refresh() {
            deal?.Set(AncillariesSvc.I.GetCurrentHomeEntDealId());
            attributes.DestroyChildren();

            // Both window bounds come only from the current year and month, so the result does not
            // change with the day of the month.
            Date end = new Date(GameTimeSvc.I.current.Year, GameTimeSvc.I.current.Month, 1, 1, 0);
            Date start = end - new Duration(0, 1, 0, 0, 0);

            buffer.Clear();
            foreach (string attrId in DB.ancillaries["home-ent-deals"]["attributes"].keys) {
                // The revenue is the BALANCE total of the HomeVideoPhysical account over every
                // market of each ANCILLARY-state movie that matches the attribute.
                var rev = Game.studio.Movies(MovieStates.ANCILLARY)
                    .Where(m => AncillariesSvc.I.CheckHEAttribute(attrId, m.id))
                    .Sum(m => m.markets.Sum(market => m.books[market][RegionAccounts.HomeVideoPhysical].Total(start, end, Sums.BALANCE)));
                // When there is no current deal or the deal lacks this attribute, the score is -1,
                // which hides the row background.
                int score = AncillariesSvc.I.GetCurrentHomeEntDeal()?.attributes.FirstOrDefault(a => a.id == attrId)?.level ?? -1;
                buffer.Add((attrId, rev, score));
            }
            // Multiplying by -1 sorts in descending order, so revenues 5, 20 and 10 are listed as
            // 20, 10, 5.
            buffer.Sort((a, b) => a.Item2.CompareTo(b.Item2)*-1);
            foreach (var (attrId, rev, score) in buffer)
                Instantiate(attributePrefab, attributes).Set(attrId, rev, score);
        }
    }
}
