/*
 * Style asset for TMP text: font, size, styles, forced bold and line spacing, each applied only
 * when its use flag is set, plus per-language Record overrides. Editing any swatch in the
 * inspector raises the static onUpdate event.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI.UStyles
{
[CreateAssetMenu(menuName = "ValdaNo/UGUI Styles/Typeface Swatch")]
public class TypefaceSwatch : ScriptableObject
{
    public static event Action onUpdate;

    private static void SignalChange() => onUpdate?.Invoke();


    public TMP_FontAsset  font;
    public bool          forceBold;
    public bool          isBold;
    public FontStyles    styles;
    public bool          useFontSize = true;
    public float         fontSize    = 24;
    public bool          useLineSpacing;
    public float         lineSpacing;
    public bool          useFont = true;
    public bool          useStyles = true;

    public List<Record> overrides;

    private void OnValidate() => SignalChange();

    /// <summary>
    /// Removing before adding keeps repeated calls from subscribing the action twice; the action
    /// then runs once straight away.
    /// </summary>
    public static void RegisterAndApply(Action action)
    {
        onUpdate -= action;
        onUpdate += action;
        action.Invoke();
    }

    /// <summary>
    /// Per-language replacement for the swatch values; useLineSpacing defaults to true here.
    /// </summary>
    [Serializable]
    public class Record
    {
        public string            languageCode;
        public TMP_FontAsset font;
        public bool          forceBold;
        public bool          isBold;
        public FontStyles    styles;
        public float         lineSpacing;
        public bool          useFontSize = true;
        public float         fontSize    = 24;
        public bool          useFont = true;
        public bool          useStyles = true;
        public bool          useLineSpacing = true;
    }
}
}
