/*
 * Scores the sum of several metrics named in cfg "refs". The sum goes through Pmo, is stepped on
 * the movie's row, adjusted for release year and month, and multiplied, then credited to an
 * account and returned.
 */
using System.Linq;
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    [Rule("reference")]
    public class ReferenceRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            // An empty "refs" list sums to 0.
            float col = 
                cfg["refs"].Sum(reference => RulesUtils.GetMetric(movie, reference, registerId));
            
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";
            // Pmo is applied to the summed input before bucketing, not to the result.
            col = cfg.Pmo(col);

            float total = cfg.BucketStep(col, row);
            total = cfg.YearMod(total, movie.releaseDate);
            total = cfg.MonthSpread(total, movie.releaseDate);

            total = cfg.FinalMult(total, movie, registerId);

            cfg.CreditAccount(total, movie);

            return total;
        }
    }
}
