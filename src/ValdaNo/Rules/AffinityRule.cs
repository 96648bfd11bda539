/*
 * Scores how well two movie attributes match by looking up affinity values in AffinitySvc and
 * turning each into a stepped bonus with cfg.BucketStep on the configured row. The config names
 * the two attributes to pair, and genre is always moved to the first slot. When the movie has a
 * second genre, that pairing is scored again with genre02 and the sum is scaled by "multi-ratio".
 * Planning and trend pairings take their own branches; all others use a plain two-key lookup.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("affinity")]
    public class AffinityRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";
            string col01 = cfg["key-01"];
            string col02 = cfg["key-02"];
            
            //determines if there is a dual genre interaction
            bool dualGenreInteraction;

            // Swapping puts genre in col01 whenever either key is genre, so the dual-genre check
            // only has to test col01.
            if (col02 == "genre")
            {
                string tempCol = col02;
                col02 = col01;
                col01 = tempCol;
            }
            // True only for a genre-versus-other pairing on a movie with a second genre; a
            // genre-versus-genre pairing never doubles up.
            dualGenreInteraction = col01 == "genre" && col02 != "genre" && movie.genre02.IsFilled();

            //doesn't add dual genre interaction if genre02 is not filled
            if (col02 == "genre" && !movie.genre02.IsFilled())
            {
                // After the swap, col02 is genre only when both keys were genre, so a single-genre
                // movie scores zero for that pairing.
                return 0;
            }

            
            // Column names other than genre, theme and rating map to "UNKNOWN", which is passed to
            // AffinitySvc as it is.
            string key01 = col01 switch
            {
                "genre" => movie.genre01,
                "theme" => movie.theme,
                "rating" => movie.rating,
                _ => "UNKNOWN"
            };
            
            string key02 = col02 switch
            {
                "genre" => movie.genre02,
                "theme" => movie.theme,
                "rating" => movie.rating,
                _ => "UNKNOWN"
            };
            
            float total = 0;
            //process plan bonuses
            if (col02 == "planning" && movie is PlayerMovie playerMovie)
            {
                PlanningValues values = new PlanningValues();
                
                foreach (var planningType in (JsonNode)DB.planning)
                {
                    values[(string)planningType] += AffinitySvc.I[key01, planningType, (int)playerMovie.planning[planningType]];
                    values[(string)planningType] +=  dualGenreInteraction? AffinitySvc.I[movie.genre02, planningType, (int)playerMovie.planning[planningType]] : 0;
                    // Scaling happens after both additions for the type, so each type's sum is
                    // multiplied once: 2 + 1 with a ratio of 0.5 gives 1.5.
                    values[(string)planningType] *=  dualGenreInteraction?cfg.Get("multi-ratio", 0.5f) : 1;
                }
                
                // Each planning type is bucketed on its own and the steps are added, so the bucket
                // table applies per type and not to a combined sum.
                foreach (var planningType in DB.planning.keys)
                {
                    total += cfg.BucketStep(values[planningType], row);
                }
                
                return total;
            }
            
            
            //processes trends 
            if (col02 == "trend")
            {
                
                total += cfg.BucketStep(AffinitySvc.I[key01], row);
                
                total += dualGenreInteraction ? cfg.BucketStep(AffinitySvc.I[movie.genre02], row) : 0;
                
                // Example: steps of 3 for genre01 and 1 for genre02 with the default ratio of 0.5
                // give (3 + 1) * 0.5 = 2, while a single-genre movie keeps 3.
                total *= dualGenreInteraction?cfg.Get("multi-ratio", 0.5f) : 1;
            }
            //processes all other cols
            else
            {
                total += cfg.BucketStep(AffinitySvc.I[key01, key02], row);
                
                total += dualGenreInteraction ? cfg.BucketStep(AffinitySvc.I[movie.genre02, key02], row) : 0;
                
                total *= dualGenreInteraction?cfg.Get("multi-ratio", 0.5f) : 1;
            }
        
            return total;
        }
    }
}
