/*
 * Grades one movie's performance. The log is opened for the movie, and each factor under the
 * register's "factors" node is computed with RulesUtils.Compute for that movie in the performance
 * register. The rounded mean of the factors' clamped scores is then stored there as "total", and
 * the log is closed with it. Score and ScoreKey read a factor back as a whole affinity level or as
 * that level's enum name.
 */
using System.Linq;

using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Rules;

using UnityEngine;

namespace ValdaNo.Services
{
    // Grades a released movie's performance factors (Bad, Neutral, Good, Excellent) from the registers of its release computations
    public class PerfSvc : MonoBehaviour, ILocalizationScope
    {
        private const string REGISTER = "performance";
        private const string TOTAL = "total";

        public static PerfSvc I { get; private set; }

        private static JsonNode root => DB.score[REGISTER];

        string ILocalizationScope.prefix => (string)root["loc-prefix"];

        private void Awake()
        {
            I = this;
        }

        public void ComputeMoviePerformance(PlayerMovie movie)
        {
            RulesUtils.OpenLog(REGISTER, movie.id);

            JsonNode factors = root["factors"];
            foreach (string id in factors.keys)
                RulesUtils.Compute(factors, id, movie.id, REGISTER);
            // Averaged only after every factor has been computed; scores of 1, 2 and 2 average
            // 1.67, which rounds to 2.
            float total = Mathf.Round((float)factors.keys.Average(id => Score(movie, id)));

            movie.GetRegister(REGISTER).ForceAdd(TOTAL, total);
            RulesUtils.CloseLog(total);
        }

        public int Score(PlayerMovie movie, string factor) => Mathf.Clamp(Mathf.RoundToInt(movie.GetRegister(REGISTER).ForceGet(factor)), (int)AffinityLevels.Bad, (int)AffinityLevels.Excellent);

        public string ScoreKey(PlayerMovie movie, string factor) => ((AffinityLevels)Score(movie, factor)).ToString();
    }
}
