namespace WelraNix.UI
{
/// <summary>
/// Side of a target that a widget aligns to; tooltips use Center when floating.
/// </summary>
public enum AlignmentAxis
{
    Top,
    Bottom,
    Left,
    Right,
    Center
}
}
