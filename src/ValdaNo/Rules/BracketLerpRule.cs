/*
 * Reads a numeric metric for the movie and maps it through the config's bracket interpolation on
 * the row picked by the movie's key, falling back to "default". It then applies year and month
 * adjustments for the release date and the final multiplier. The finished value is credited to an
 * account before it is returned.
 */
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    [Rule("bracket-lerp")]
    public class BracketLerpRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId) {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";
            float col = RulesUtils.GetMetric(movie, cfg["col"], registerId);
            
            

            float total = cfg.BracketLerp(col, row);
            total = cfg.YearMod(total, movie.releaseDate);
            total = cfg.MonthSpread(total, movie.releaseDate);

            total = cfg.FinalMult(total, movie, registerId);
            
            cfg.CreditAccount(total,movie);

            return total;
        }
    }
}
