namespace ValdaNo.Data
{
    // Ids of the movie sizes that the code tells apart.
    public static class SizeDefs
    {
        /// <summary>
        /// Must equal the size ids as spelled in the data.
        /// </summary>
        public const string large = "large";
        public const string blockbuster = "blockbuster";
    }
}
