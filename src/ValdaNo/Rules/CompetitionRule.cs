/*
 * Scores pressure from other movies released on the same date in the configured market.
 * Competitors are the calendar entry's movies with nonzero box office in that market. Four
 * modifiers (shared genres, same rating, size mix, better reviews) each count them and convert the
 * count through the config, and the sum goes through cfg.Pmo. The config, competitor list and size
 * tally are kept in fields, so the helper methods rely on Compute setting them first.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("competition")]
    public class CompetitionRule : IMovieRule
    {
        /// <summary>
        /// Number of competitors per size, cleared at the start of every SizeModifier call.
        /// </summary>
        readonly Dictionary<string, int> sizeCount = new Dictionary<string, int>();
        readonly List<string> competitors = new List<string>();

        JsonNode cfg;
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            this.cfg = cfg;
            
            competitors.Clear();
            // The list is rebuilt on each call, and the filter drops movies with zero box office
            // in this market.
            competitors.AddRange(CalendarSvc.I.Get(movie.releaseDate).movieIds.Where(m => Filter(m, cfg["market"])));

            float total = GenreModifier(movie, competitors);
            total += RatingModifier(movie, competitors);
            total += SizeModifier(competitors);
            total += ReviewModifier(movie, competitors);

            total = cfg.Pmo(total);
            
            return total;
        }

        bool Filter(string movieId, string marketId)
        {
            return MoviesSvc.I.ExternalMovie(movieId).boxOffice[marketId] != 0;
        }

        float GenreModifier(IMovie movie, IEnumerable<string> competitors)
        {
            int total = 0;

            foreach (string competitor in competitors)
            {
                IMovie comp = MoviesSvc.I.ExternalMovie(competitor);

                int count = 0;
                count += movie.genre01 == comp.genre01 ? 1 : 0;
                count += movie.dualGenres && movie.genre02 == comp.genre01 ? 1 : 0;
                count += comp.dualGenres && movie.genre01 == comp.genre02 ? 1 : 0;
                count += comp.dualGenres && movie.dualGenres && movie.genre02 == comp.genre02 ? 1 : 0;
                // Example for a movie with genres A/B: a competitor with A/C scores 1 because a
                // dual pair with one match counts once. A single-genre A competitor scores 1, and
                // B/A scores 2. No competitor adds more than 2.
                total += movie.dualGenres && comp.dualGenres && count == 1? 1 : Mathf.Min(count, 2);
            }

            // Any genre overlap at all adds a flat 2, so a single shared genre gives 3 rather than
            // 1.
            total += total > 0 ? 2 : 0;
            return cfg.Pmo(total, "genres-pmo");
        }
        
        float RatingModifier(IMovie movie, IEnumerable<string> competitors)
        {
            int total = competitors.Sum(competitor => movie.rating == MoviesSvc.I.ExternalMovie(competitor).rating ? 1 : 0);
            return cfg.Pmo(total, "rating-pmo");
        }

        float SizeModifier(IEnumerable<string> competitors)
        {
            sizeCount.Clear();
            foreach (string competitor in competitors)
            {
                // Adds one to the size's count, starting from ForceGet's value for a size not seen
                // yet.
                sizeCount.ForceAdd(MoviesSvc.I.ExternalMovie(competitor).size, sizeCount.ForceGet(MoviesSvc.I.ExternalMovie(competitor).size) + 1);
                
            }

            float total = 0;
            foreach (string size in sizeCount.Keys)
            {
                // Each size's count is stepped using the size id as the row.
                total += cfg.BucketStep(sizeCount[size], size);
            }

            return total;
        }
        
        float ReviewModifier(IMovie movie, IEnumerable<string> competitors)
        {
            // Counts only competitors with a strictly higher critics score; ties do not count.
            int total = competitors.Sum(competitor => MoviesSvc.I.ExternalMovie(competitor).criticsScore > movie.criticsScore ? 1 : 0);
            return cfg.Pmo(total, "review-pmo");
        }
    }
}
