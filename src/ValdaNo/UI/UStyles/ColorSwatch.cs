/*
 * Asset holding one color, usable wherever a Color is expected through the implicit conversion.
 */
using UnityEngine;

namespace ValdaNo.UI.UStyles
{
[CreateAssetMenu(menuName = "ValdaNo/UGUI Styles/Color Swatch")]
public class ColorSwatch : ScriptableObject
{
    public Color color = Color.white;

    public static implicit operator Color(ColorSwatch swatch) => swatch.color;
}
}
