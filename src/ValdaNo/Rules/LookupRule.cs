/*
 * Looks up a table value by the movie's column and row keys, falling back to the "default" row. It
 * then applies the release-date year and month adjustments and the final multiplier, and credits
 * the result to an account.
 */
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    [Rule("lookup")]
    public class LookupRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId) 
        {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";

            string col = RulesUtils.GetKey(movie, cfg["col"]);
            // A movie with no value for the column key scores 0, and nothing is credited.
            if (!col.IsFilled())
            {
                return 0;
            }
            
            float total = (float)cfg["table"].TableLookup(col, row);
            total = cfg.YearMod(total, movie.releaseDate);
            total = cfg.MonthSpread(total, movie.releaseDate);

            total = cfg.FinalMult(total, movie, registerId);
            
            cfg.CreditAccount(total,movie);

            return total;
        }
    }
}
