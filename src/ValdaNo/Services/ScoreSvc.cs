/*
 * Computes studio scores: book value and financial score come from assets minus liabilities, and
 * the global score from financial score plus prestige. Assets start from cash and subtract each
 * non-retired movie's total cost, scaled by the share of its theatrical run not yet elapsed.
 * Liabilities sum the leftover amounts of all loans. Movie prestige is a baseline scaled by a
 * modifier from the prestige rules.
 */
using System.Collections.Generic;
using System.Linq;

using ValdaNo.Data;
using ValdaNo.Entities;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.UI;

using UnityEngine;

namespace ValdaNo.Services
{
    /// <summary>
    /// Logic for processing the score system for the player and for the rest of companies.
    /// </summary>
    public class ScoreSvc : MonoBehaviour
    {
        public static ScoreSvc I { get; private set; }
        
        private void Awake()
        {
            I = this;            
        }

        /// <summary>
        /// When values is given, it is cleared and filled with "assets", "liabilities" and "total".
        /// </summary>
        public float ComputeBookValue(Studio studio, Dictionary<string, float> values = null)
        {
            values?.Clear();
            
            float assets = ComputeAssets(studio);
            float liabilities = ComputeLiabilities(studio);
            float total = assets - liabilities;
            
            values?.Add("assets", assets);
            values?.Add("liabilities", liabilities);
            values?.Add("total", total);

            return total;
        }

        public float ComputeFinScore(Studio studio)
        {
            float assets = ComputeAssets(studio);
            float liabilities = ComputeLiabilities(studio);
            float total = assets - liabilities;
            // The book value is divided by "book-value-divider" before the transform from
            // "fin-score-pmo" is applied.
            float normal = total / (float)DB.score["book-value-divider"];
            return DB.score["fin-score-pmo"].As<PmoBlock>().Transform(normal);
        }

        public float ComputeAssets(Studio studio)
        {
            float assets = studio.cash;
            
            // The complement of RETIRED selects movies in every other state.
            foreach (PlayerMovie movie in studio.Movies(~MovieStates.RETIRED))
            {
                Audit audit = FinancialAuditor.AuditMovie(movie, Game.time.current);
                
                float ratio = 1 - DistribSvc.I.TheaterRunRatio(movie.id);
                
                // With a run ratio of 0.25 and a total cost of 100, assets drop by 75.
                assets -= ratio * audit[AuditLines.TotalMovieCost];
            }
            
            return assets;
        }
        
        public float ComputeLiabilities(Studio studio)
        {
            return studio.loans.Keys.Sum(id =>
                FinanceSvc.I.ComputeLoanLeftover(id, studio.loans[id]));
        }

        public float ComputeGlobalScore(ICompany company)
        {
            // A financial score of 3 with prestige of 2 gives 50.
            return (company.finScore + company.prestige)*10;
        }

        public float ComputeMoviePrestige(PlayerMovie movie)
        {
            RulesUtils.OpenLog("prestige", movie.id);

            float baseline = RulesUtils.Compute(DB.prestige, "baseline", movie.id, "prestige");
            float prestMod = RulesUtils.Compute(DB.prestige, "modifier", movie.id, "prestige");

            // A baseline of 10 with a modifier of 0.2 gives 12. The result is stored on the movie,
            // and TheatricalRunCompleted later adds it to the studio.
            float prestige = baseline * (1 + prestMod);

            RulesUtils.CloseLog(prestige);

            movie.prestige = prestige;

            return prestige;
        }
    }
}
