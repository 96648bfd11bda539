/*
 * Lists five date formats: Base, Full, TotalHours, Readable and Iso.
 */
namespace ValdaNo {
    public enum DateFormat { Base, Full, TotalHours, Readable, Iso }
}
