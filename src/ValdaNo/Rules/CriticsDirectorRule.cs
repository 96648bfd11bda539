/*
 * Scores the director's critical standing as their critics score times the script affinity
 * modifier for the movie's genres and theme, scaled by cfg "mult". Example: a score of 8, a
 * modifier of 0.5 and a mult of 1 give 4.
 */
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.Rules
{
    [Rule("critics-director-custom")]
    public class CriticsDirectorRule: IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            float directorCriticsScore = movie.director.criticsScore;
            float directorAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.director,
                movie.genre01, movie.genre02, movie.theme);
            return directorCriticsScore * directorAffinityMod * (float) cfg["mult"];
        }
    }
}
