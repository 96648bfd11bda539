/*
 * Converts domestic box office to millions, raises it to cfg "exponent" and divides by cfg
 * "factor": 4,000,000 with an exponent of 0.5 and a factor of 2 gives 1.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    [Rule("boxoffice-discount")]
    public class BoxOfficeDiscountRule : IMovieRule
    {
        public float Compute(JsonNode cfg, IMovie movie, string registerId)
        {
            return Mathf.Pow(movie.boxOffice["domestic"] / 1e6f, (float) cfg["exponent"]) / (float) cfg["factor"];
        }
    }
}
