/*
 * Scores the director's audience pull as their audience score times the script affinity modifier
 * for the movie's genres and theme, scaled by cfg "mult". Example: a score of 5, a modifier of 1.2
 * and a mult of 0.1 give 0.6.
 */
using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("audience-director-custom")]
    public class AudienceDirectorRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            float directorAudienceScore = movie.director.audienceScore;
            float directorAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.director,
                movie.genre01, movie.genre02, movie.theme);
            return directorAudienceScore * directorAffinityMod * (float) cfg["mult"];
        }
    }
}
