using ValdaNo.Data;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("bo-actors-custom")]

    public class BoxOfficeActorsRule: IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            // Any market value other than "domestic" selects the international score.
            float leadActorBoxOfficeScore = (string) cfg["market"] == "domestic"? movie.actorLead.domBoScore : movie.actorLead.itlBoScore;
            float leadAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.actorLead, movie.genre01, movie.genre02,movie.theme);
            float total = 1 + leadActorBoxOfficeScore * leadAffinityMod; // 1 is added so that if a talent has 0 score (like a producer) it wont log(0) and return inf and fuck up everything

            //if there is a supporting
            if (movie.actorSuppId.IsFilled())
            {
                float suppActorBoxOfficeScore = (string) cfg["market"] == "domestic"? movie.actorSupp.domBoScore : movie.actorSupp.itlBoScore;
                float suppAffinityMod = AffinitySvc.I.GetScriptAffinityMod(movie.actorSupp, movie.genre01, movie.genre02, movie.theme);
                // The supporting actor counts at half the weight of the lead.
                total += .5f * (suppActorBoxOfficeScore * suppAffinityMod);
            }

            // Natural log damps large scores, e.g. score 9 with mod 1 gives ln(10) ≈ 2.30 before
            // mult.
            return Mathf.Log(total) * (float) cfg["mult"];
        }
    }
}
