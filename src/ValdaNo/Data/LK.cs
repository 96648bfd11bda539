/*
 * Keeps, as constants, the data-file keys that widgets read, so code refers to a single spelling
 * of each.
 */
namespace ValdaNo.Data
{
    // Keys of the data files that widgets read.
    public static class LK
    {
        /// <summary>
        /// The @ prefix lets the C# keywords if and do serve as member names.
        /// </summary>
        public const string @if = "if";
        public const string @do = "do";
        public const string success = "success";
        public const string failure = "failure";
        public const string optional = "optional";
        public const string time = "time";
        public const string duration = "duration";
        public const string before = "before";
        public const string iconKey = "icon-key";
        public const string tooltipScope = "tooltip-scope";
        public const string personalityTypes = "personality-types";
        public const string marketRates = "market-rates";
        public const string happiness = "happiness";
        public const string idle = "idle";
        public const string working = "working";
        public const string training = "training";
    }
}
