/*
 * Returns the value in cfg "table" at the column for the world's difficulty id and the row for the
 * movie's key, falling back to the "default" row.
 */
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    [Rule("difficulty")]
    public class DifficultyRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            string row = RulesUtils.GetKey(movie, cfg["row"]) ?? "default";
            return (float)cfg["table"].TableLookup(Game.world.difficultyId, row);
        }
    }
}
