/*
 * Turns a movie's critics score into five critic reviews, each a half-point score paired with a
 * localized blurb key. The score becomes a total of half-points. A baseline share of that total is
 * dealt evenly over five slots, and the rest goes to RandomUtils.Distribute with a per-review cap
 * derived from the critics spread. Blurbs are then picked one per score through FindReviewBlurb,
 * which is given the keys already chosen. The finished list is shuffled.
 */
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Extensions;
using UnityEngine;
using static ValdaNo.Data.DB;
using CollectionX = ValdaNo.Data.CollectionX;

namespace ValdaNo.Services
{

    public class ReviewSvc : MonoBehaviour
    {
        public static ReviewSvc I { get; private set; }
        private static JsonNode root => critics;

        public const string BLURB_PREFIX = "blurb-prefix";
        public const string BLURB_SELECTOR = "blurb-selector";
        public const string BLURB_POSTFIX = "postfix";
        public const string BLURB_SCORE = "score";

        private void Awake() => I = this;

        // Generates a list of half-point scores bound to a range
        public System.Collections.Generic.List<float> GenerateReviewScores(float criticsScore)
        {
            var magnitudes = new System.Collections.Generic.List<float>();
            var ratings = new System.Collections.Generic.List<int>();
            // Both lists get five slots; the loops below index them up to Count, so the number of
            // reviews follows from this size.
            CollectionX.ForceSize(magnitudes, 5);
            CollectionX.ForceSize(ratings, 5);

            int spread = (int)DB.critics["mag-score-spread"];
            int entropy = (int)DB.critics["mag-score-entropy"];

            int spreadRange = spread * 2; // Fixed - spread is always symetrical

            // The score is truncated, not rounded, to one decimal: 3.47 becomes 34 and then 3.4,
            // and the outer Mathf.Round leaves that integer unchanged.
            float playerScore = (int)Mathf.Round((int)(criticsScore * 10f)) / 10f;

            // Total half-points across all five reviews: 3.4 * 5 * 2 = 34, i.e. five reviews
            // averaging 3.4.
            int playerScorePoints = (int)Mathf.Round(playerScore * ratings.Count * 2);

            // spreadRange/2 equals spread, so with spread 2 the baseline is 34 - 5*2 = 24 and
            // toDistribute is the remaining 10; a low score clamps the baseline to 0 and leaves
            // all points to Distribute.
            int baseline = Mathf.Max(0, playerScorePoints - ratings.Count * spreadRange/2);
            int toDistribute = playerScorePoints - baseline;
            // Per-review cap in half-points, never above 20, i.e. a score of 10: with 3.4 and
            // spread 2 it is (int)6.8 + 2 = 8.
            int maxScore = Mathf.Min(20, (int)(playerScore * 2) + spreadRange/2);

            // Round-robin deal: 24 baseline points over five slots gives 5, 5, 5, 5, 4.
            for (var i = 0; i < baseline; i++)
            {
                ratings[i%magnitudes.Count] += 1;
            }

            RandomUtils.Distribute(toDistribute, entropy, maxScore, ratings);

            for (var i = 0; i < magnitudes.Count; i++){
                // Converts half-point counts back to scores, e.g. 8 becomes 4.0.
                magnitudes[i] = ratings[i] * 0.5f;
            }

            return magnitudes;
        }

        private readonly System.Collections.Generic.List<string> keysBuffer = new System.Collections.Generic.List<string>();

        public System.Collections.Generic.List<ReviewRecord> GenerateReviews(PlayerMovie movie)
        {
            var magnitudes = GenerateReviewScores(movie.criticsScore);

            var blurbKeys = new System.Collections.Generic.List<string>();
            foreach (var mag in magnitudes)
            {
                // blurbKeys is passed while it grows, so each pick sees the keys chosen for
                // earlier reviews.
                blurbKeys.Add(FindReviewBlurb(movie, mag, blurbKeys));
            }

            var reviews = new System.Collections.Generic.List<ReviewRecord>();
            for (int i = 0; i < magnitudes.Count; i++)
            {
                reviews.Add(new ReviewRecord{
                    score = magnitudes[i],
                    blurbKey = blurbKeys[i]
                });
            }
            reviews.Shuffle();

            return reviews;
        }

        /// <summary>
        /// Generate nodes around a couple of high-level distributions.
        /// 
        /// mag-score-spread - how far apart nodes are from each other, affects granularity.
        /// mag-score-entropy - how evenly distributed are nodes, the higher the more distributed.
        /// </summary>
        public System.Collections.Generic.List<ReviewRecord> Generate(PlayerMovie movie)
        {
            // Runs the same score arithmetic as GenerateReviewScores inline, where spread*2/2
            // equals spread. It then builds the reviews the same way GenerateReviews does.
            var magnitudes = new System.Collections.Generic.List<float>();
            var ratings = new System.Collections.Generic.List<int>();
            CollectionX.ForceSize(magnitudes, 5);
            CollectionX.ForceSize(ratings, 5);


            int spread = (int)DB.critics["mag-score-spread"];
            int entropy = (int)DB.critics["mag-score-entropy"];

            float playerScore = (int)(movie.criticsScore * 10f) / 10f;
            int playerScorePoints = (int)Mathf.Round(playerScore*5*2);

            int baseline = Mathf.Max(0, playerScorePoints - 5 * (spread*2/2));
            int toDistribute = playerScorePoints - baseline;
            int maxScore = Mathf.Min(20, (int)(playerScore * 2) + (spread*2/2));

            for (var i = 0; i < baseline; i++)
            {
                ratings[i%ratings.Count] += 1;
            }

            RandomUtils.Distribute(toDistribute, entropy, maxScore, ratings);

            for (var i = 0; i < magnitudes.Count; i++){
                magnitudes[i] = ratings[i] * 0.5f;
            }

            var blurbKeys = new System.Collections.Generic.List<string>();
            foreach (var mag in magnitudes)
            {
                blurbKeys.Add(FindReviewBlurb(movie, mag, blurbKeys));
            }

            var reviews = new System.Collections.Generic.List<ReviewRecord>();
            for (int i = 0; i < magnitudes.Count; i++)
            {
                reviews.Add(new ReviewRecord{
                    score = magnitudes[i],
                    blurbKey = blurbKeys[i]
                });
            }
            reviews.Shuffle();

            return reviews;
        }

        private string FindReviewBlurb(PlayerMovie movie, float score, System.Collections.Generic.IEnumerable<string> avoid)
        {
            var prefix = (string)root[BLURB_PREFIX];
            // The critic key is chosen from the blurb-selector table by the review score, using
            // its score and postfix fields.
            var critKey = (string)DB.critics[BLURB_SELECTOR].BucketPick(score, BLURB_SCORE, BLURB_POSTFIX);

            // keysBuffer is an instance field reused on every call, so it is cleared before
            // collecting this review's candidate keys.
            keysBuffer.Clear();
            LocSvc.I.Keys(keysBuffer, LocSvc.Key(prefix, critKey, movie.genre01));
            // A second genre adds its keys to the same candidate pool.
            if (movie.genre02.IsFilled())
            {
                LocSvc.I.Keys(keysBuffer, LocSvc.Key(prefix, critKey, movie.genre02));
            }

            // Try to avoid duplicates
            var blurbKey = keysBuffer.Except(avoid).Random();

            // Or do not care if out of options
            if (blurbKey == null)
            {
                   blurbKey = keysBuffer.Random();
            }

            return blurbKey;
        }
    }

}
