/*
 * Scores how well the release date's seasons suit the movie in the configured market. Each season
 * active on that date and open in that market adds the stepped affinity of each filled genre with
 * that season. XL-sized movies also collect the season's stepped XL bonus, kept separately.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("season")]
    public class SeasonRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId) {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";

            float total = 0;
            float xlBonus = 0;
            foreach (string seasonId in Game.calendar.Get(movie.releaseDate).seasonIds)
            {
                Season season = SeasonsSvc.I[seasonId];
                
                //Handle season affinities
                if (season.markets.Contains(cfg["market"]))
                {
                    total += cfg.BucketStep(AffinitySvc.I[movie.genre01, seasonId], row);
                    total += movie.genre02.IsFilled() ? cfg.BucketStep(AffinitySvc.I[movie.genre02, seasonId], row) : 0;

                    if (SeasonsSvc.I["xl-movies"].Contains(movie.size))
                    {
                        xlBonus += cfg.BucketStep(season.xlFilmBonus, row);
                    }
                }
            }
            
            // Example: steps of 4 and 2 for a dual-genre movie give 3 here, and an XL bonus of 1
            // then makes 4.
            total *= movie.genre02.IsFilled() ? .5f : 1;

            //xl movies bonus is unaffacted by dualgenre penalty
            return total + xlBonus;
        }
    }
}
