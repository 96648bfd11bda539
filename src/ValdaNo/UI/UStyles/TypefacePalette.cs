/*
 * Asset grouping a list of TypefaceSwatch assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.UI.UStyles
{
     [CreateAssetMenu(menuName = "ValdaNo/UGUI Styles/Typeface Palette")]
public class TypefacePalette : ScriptableObject
{
    public List<TypefaceSwatch> styles = new();
}
}
