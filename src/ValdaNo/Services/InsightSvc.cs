using System.Linq;
using UnityEngine;

using ValdaNo.Data;

namespace ValdaNo.Services
{
    // What the studio knows of the ideal values of a movie: the range around the ideal planning of its genres,
    // narrower with every analysed movie of its genre (a movie's report, unlocked by the analyze-movie task).
    public class InsightSvc : MonoBehaviour
    {
        public static InsightSvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        public (JsonNode scope1, JsonNode scope2) GetScopes(string key)
        {
            // Tables are searched in this order, and the first that holds the key wins. Both items
            // of the pair are that same table. If none holds the key, both are the default.
            var scope = new[] { DB.genres, DB.themes, DB.ratings, DB.planning, DB.seasons }.FirstOrDefault(s => s.Contains(key));
            return (scope, scope);
        }

        public (float, float) GetRange(string genre01, string genre02, string planningType)
        {
            // With two genres, the ideal is the mean of both genres' affinities for the planning
            // type.
            float ideal = genre02.IsFilled()
                ? (AffinitySvc.I[genre01, planningType] + AffinitySvc.I[genre02, planningType]) / 2f
                : AffinitySvc.I[genre01, planningType];
            // Only released movies with an unlocked report count, and only when genre01 appears as
            // either of their genres. Matches on genre02 add nothing.
            int experience = Game.studio.Movies(MovieStates.POST_RELEASE).Count(m => m.reportUnlocked && (m.genre01 == genre01 || m.genre02 == genre01));
            // With an insight-spread of 20 and 3 analysed movies, the spread is 5, so an ideal of
            // 60 gives (55, 65). The result is clamped to 0..100.
            float spread = (float)DB.affinities["insight-spread"] / (1 + experience);
            return (Mathf.Max(0f, ideal - spread), Mathf.Min(100f, ideal + spread));
        }
    }
}
