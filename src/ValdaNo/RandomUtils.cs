using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo
{
    public static class RandomUtils
    {
        // Fills indices with 0..count-1 in random order.
        public static void Shuffle(int count, List<int> indices)
        {
            // Ends as each index 0..count-1 once; count 0 gives an empty list.
            indices.ForceFill(Enumerable.Range(0, count));
            indices.Shuffle();
        }

        // Hands out points one by one, each to the lowest of `entropy` slots drawn at random among those under max:
        // the higher the entropy, the more even the spread.
        public static void Distribute(int points, int entropy, int max, List<int> values)
        {
            for (int p = 0; p < points; p++)
            {
                // Recomputed every point, because a slot can reach max during the loop.
                var open = Enumerable.Range(0, values.Count).Where(i => values[i] < max).ToList();
                // When every slot is at max, the remaining points are dropped.
                if (open.Count == 0)
                    return;
                int best = open[Random.Range(0, open.Count)];
                // Draws with replacement. An entropy of 1 or less picks a purely random open slot.
                for (int k = 1; k < entropy; k++)
                {
                    int i = open[Random.Range(0, open.Count)];
                    // Strict less-than keeps the earlier draw on ties.
                    if (values[i] < values[best])
                        best = i;
                }
                values[best]++;
            }
        }
    }
}
