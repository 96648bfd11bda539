/*
 * Holds the text of one parsed CSV cell.
 */
namespace ValdaNo.Data
{
    public struct CsvCell
    {
        public string text;

        public override string ToString() => text;
    }
}
