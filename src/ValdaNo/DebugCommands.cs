using ValdaNo.Data;
using ValdaNo.Rules;

namespace ValdaNo
{
    public static class DebugCommands
    {
        // Reveals every genre and theme trend over the whole forecast span
        public static void UnlockInsightsAll()
        {
            // Periods 0 through advanceSpan-1. Genre and theme ids go through the same
            // SetTrendKnown call.
            for (int period = 0; period < TrendsSvc.advanceSpan; period++)
            {
                foreach (string id in DB.genres.keys)
                    Game.studio.SetTrendKnown(id, period);
                foreach (string id in DB.themes.keys)
                    Game.studio.SetTrendKnown(id, period);
            }
        }
    }
}
