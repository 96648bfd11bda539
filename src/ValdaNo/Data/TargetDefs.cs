namespace ValdaNo.Data
{
    // Ids of the markets a movie can target.
    public static class TargetDefs
    {
        /// <summary>
        /// Kept as const so callers can use them as switch case labels.
        /// </summary>
        public const string domestic = "domestic";
        public const string international = "international";
    }
}
