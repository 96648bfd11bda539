// Stand-in for UnityEngine.Random (seedable xorshift128 generator; int ranges exclude max, float ranges include it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        public struct State
        {
            internal uint s0;
            internal uint s1;
            internal uint s2;
            internal uint s3;
        }

        static State current = Seeded(Environment.TickCount);

        public static State state
        {
            get => current;
            set => current = value;
        }

        public static void InitState(int seed)
        {
            current = Seeded(seed);
            for (var i = 0; i < 8; i++)
            {
                Next();
            }
        }

        static State Seeded(int seed)
        {
            var s = new State { s0 = (uint)seed };
            s.s1 = s.s0 * 1812433253u + 1;
            s.s2 = s.s1 * 1812433253u + 1;
            s.s3 = s.s2 * 1812433253u + 1;
            return s;
        }

        static uint Next()
        {
            var t = current.s0 ^ (current.s0 << 11);
            current.s0 = current.s1;
            current.s1 = current.s2;
            current.s2 = current.s3;
            current.s3 = current.s3 ^ (current.s3 >> 19) ^ t ^ (t >> 8);
            return current.s3;
        }

        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            var span = (ulong)Math.Abs((long)maxExclusive - minInclusive);
            var step = (long)(Next() % span);
            return (int)(minInclusive < maxExclusive ? minInclusive + step : minInclusive - step);
        }
    }
}
