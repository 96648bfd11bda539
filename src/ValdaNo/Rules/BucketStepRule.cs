/*
 * Reads a numeric metric for the movie and converts it into a stepped value on the row picked by
 * the movie's key, falling back to "default". It then applies year and month adjustments for the
 * release date and the final multiplier before crediting and returning it.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("bucket-step")]
    public class BucketStepRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId) {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";
            float col = RulesUtils.GetMetric(movie, cfg["col"], registerId);
            
            

            float total = cfg.BucketStep(col, row);
            total = cfg.YearMod(total, movie.releaseDate);
            total = cfg.MonthSpread(total, movie.releaseDate);

            total = cfg.FinalMult(total, movie, registerId);
            
            // Crediting comes last, so the account receives the value after every adjustment.
            cfg.CreditAccount(total,movie);

            return total;
        }
    }
}
