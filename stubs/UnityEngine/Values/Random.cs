// Stand-in for UnityEngine.Random: a seeded System.Random (int ranges exclude max); its state is the seed and the number
// of draws since, so setting a saved state replays the generator to the same point.
namespace UnityEngine
{
    public static class Random
    {
        public struct State
        {
            internal int seed;
            internal long draws;
        }

        static State current;
        static System.Random generator;

        // VALDANO_SEED sets the start seed (a run that replays the same draws); Unity seeds from the clock.
        static Random() => InitState(int.TryParse(System.Environment.GetEnvironmentVariable("VALDANO_SEED"), out var seed) ? seed : System.Environment.TickCount);

        public static State state
        {
            get => current;
            set
            {
                current = value;
                generator = new System.Random(value.seed);
                for (long i = 0; i < value.draws; i++)
                {
                    generator.NextDouble();
                }
            }
        }

        public static void InitState(int seed) => state = new State { seed = seed };

        static double Next()
        {
            current.draws++;
            return generator.NextDouble();
        }

        public static float value => (float)Next();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) => (int)(minInclusive + (long)(Next() * ((long)maxExclusive - minInclusive)));
    }
}
