using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("bo-director-custom")]
    public class BoxOfficeDirectorRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            // Any market value other than "domestic" selects the international score.
            float directorBoxOfficeScore = (string) cfg["market"] == "domestic"? movie.director.domBoScore : movie.director.itlBoScore;
            float directorAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.director, movie.genre01, movie.genre02, movie.theme);
            float total = 1 + directorBoxOfficeScore * directorAffinityMod; // 1 is added so that if a talent has 0 score (like a producer) it wont log(0) and return inf and fuck up everything
            // A zero score gives ln(1) = 0, so the rule adds nothing.
            return Mathf.Log(total) * (float) cfg["mult"];
        }
    }
}
