/*
 * Scores the cast's audience pull as the lead's audience score times their script affinity
 * modifier for the movie's genres and theme. When a supporting actor is cast, that actor is
 * blended in, and the result is scaled by cfg "mult".
 */
using ValdaNo.Data;
using ValdaNo.Services;


namespace ValdaNo.Rules
{
    [Rule("audience-actors-custom")]
    public class AudienceActorsRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            float actorAudienceScore = movie.actorLead.audienceScore;
            float actorAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.actorLead,
                movie.genre01, movie.genre02, movie.theme);
            
            float total = actorAudienceScore * actorAffinityMod * (movie.actorSuppId.IsFilled() ? .6666f : 1); //.6666 = 2 / 3
            //if there is a supporting
            if (movie.actorSuppId.IsFilled())
            {
                float supportingAudienceScore = movie.actorSupp.audienceScore;
                float supportingAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.actorSupp,
                    movie.genre01, movie.genre02, movie.theme);
                total += .3333f * (supportingAudienceScore * supportingAffinityMod); //.3333 = 1 / 3
            }

            // Example: a lead scoring 6 and a support scoring 3, both with modifier 1, give 6 *
            // 2/3 + 3 * 1/3 = 5 before "mult"; without a support the lead counts in full.
            return total * (float)cfg["mult"];
        }
    }
}
