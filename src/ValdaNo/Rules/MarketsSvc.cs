using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    public class MarketsSvc : MonoBehaviour
    {
        public static MarketsSvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        public JsonNode this[string id]
        {
            get { return DB.markets[id]; }
        }

        public void ComputeBoxOffice(PlayerMovie movie)
        {
            foreach (string marketId in movie.markets)
            {
                // Each market listed in movie.markets gets its own boxOffice entry; other markets
                // are left as they were.
                movie.boxOffice[marketId] = ComputeBoxOffice(movie, marketId);
            }
        }

        private long ComputeBoxOffice(PlayerMovie movie, string marketId)
        {
            RulesUtils.OpenLog($"bo-{marketId}", movie.id);

            //compute
            float baseline = RulesUtils.Compute(DB.markets[marketId], "bo-baseline", movie.id, marketId);
            float modifier = RulesUtils.Compute(DB.markets[marketId], "bo-modifier", movie.id, marketId);
            // Example: a baseline of 2,000,000 and a modifier of 0.25 give 2,500,000, while a
            // modifier of -1 gives 0.
            float total = baseline*(1+modifier);

            //register
            movie.GetRegister(marketId).ForceAdd("total", total);
            RulesUtils.CloseLog(total);

            // The cast to long drops the fractional part.
            return (long) total;
        }

        public void ComputeAudience(PlayerMovie movie)
        {
            RulesUtils.OpenLog("audience",movie.id);

            //compute
            float baseline = RulesUtils.Compute(DB.audience, "baseline", movie.id, "audience");
            float modifier = RulesUtils.Compute(DB.audience, "modifier", movie.id, "audience");
            // Example: a baseline of 6 and a modifier of 0.5 give 9; an audience mod of 2 makes
            // 11, which is clamped to 10.
            float total = Mathf.Clamp(baseline*(1+modifier) + movie.mods["audience"],0,10);

            //register
            movie.GetRegister("audience").ForceAdd("total", total);
            RulesUtils.CloseLog(total);

            //save
            movie.audienceScore = total;
        }

        public void ComputeCritics(PlayerMovie movie)
        {
            RulesUtils.OpenLog("critics",movie.id);

            //compute
            float baseline = RulesUtils.Compute(DB.critics, "baseline", movie.id, "critics");
            float modifier = RulesUtils.Compute(DB.critics, "modifier", movie.id, "critics");
            // The same 0 to 10 clamp as audience applies after the critics mod is added.
            float total = Mathf.Clamp(baseline*(1+modifier) + movie.mods["critics"],0,10);

            //register
            movie.GetRegister("critics").ForceAdd("total", total);
            RulesUtils.CloseLog(total);

            //save
            movie.criticsScore = total;
            // Reviews are generated after criticsScore is stored on the movie.
            movie.magReviews = Services.ReviewSvc.I.GenerateReviews(movie);
        }
    }
}
