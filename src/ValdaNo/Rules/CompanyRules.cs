/*
 * Reads the "company" rules from DB and combines them with the studio's prestige and each movie's
 * mods; UpdateScore writes the studio's book value and financial score through ScoreSvc.
 */
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.Rules
{
    // The studio's standing: its scores, and the talent its prestige gives access to.
    public static class CompanyRules
    {
        static JsonNode root => DB.rules["company"];

        public static void UpdateScore()
        {
            Game.studio.bookValue = ScoreSvc.I.ComputeBookValue(Game.studio);
            Game.studio.finScore = ScoreSvc.I.ComputeFinScore(Game.studio);
        }

        /// <summary>
        /// The table's step for the studio's current prestige, raised by the movie's talent-cap
        /// mod; the director cap below works the same way from its own table.
        /// </summary>
        public static float GetActorPopCap(PlayerMovie movie) =>
            root["actor-pop-cap"].BucketStep(Game.studio.prestige, "header", "default") + movie.mods[Mods.TALENT_CAP_MOD];

        public static float GetDirectorPopCap(PlayerMovie movie) =>
            root["director-pop-cap"].BucketStep(Game.studio.prestige, "header", "default") + movie.mods[Mods.TALENT_CAP_MOD];

        /// <summary>
        /// Each term is cast to int on its own, so a fractional pool mod is dropped.
        /// </summary>
        public static int GetTalentPoolSize(PlayerMovie movie) =>
            (int)root["talent-pool-size"] + (int)movie.mods[Mods.TALENT_POOL_MOD];
    }
}
