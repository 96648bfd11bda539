namespace WelraNix.UI
{
/// <summary>
/// The two axes, horizontal or vertical, along which an offset applies.
/// </summary>
public enum OffsetAxis
{
    HORIZONTAL,
    VERTICAL
}
}
