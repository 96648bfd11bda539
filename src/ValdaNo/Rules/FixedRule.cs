/*
 * Returns cfg "value", or 1 when it is absent, passed through the final multiplier with no other
 * adjustment.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    
    [Rule("fixed")]
    public class FixedRule: IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            float total = cfg.Get("value", 1f);
            total = cfg.FinalMult(total, movie, registerId);
            return total;
        }
    }
}
