/*
 * Draws a fresh Random.value between 0 and 1 on each call, applies the config's Pmo, steps the
 * result on the "default" row and adjusts it for the release year. Unlike the table rules, it has
 * no final multiplier or account credit.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("random-value")]
    public class RandomValueRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId) {
            float total = Random.value;
            total = cfg.Pmo(total);
            total = cfg.BucketStep(total, "default");
            total = cfg.YearMod(total, movie.releaseDate);
            return total;
        }
    }
}
