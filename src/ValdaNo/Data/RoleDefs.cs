namespace ValdaNo.Data
{
    // Ids of the staff roles that the code tells apart.
    public static class RoleDefs
    {
        /// <summary>
        /// Must equal the role id as spelled in the data.
        /// </summary>
        public const string ceo = "ceo";
    }
}
