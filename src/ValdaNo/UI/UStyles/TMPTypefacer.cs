/*
 * Applies a TypefaceSwatch to the TMP_Text on the same object when enabled and on every
 * LANGUAGE_CHANGE message. It registers with the message bus in Awake and leaves it in OnDestroy,
 * so disabled objects still reapply on a language change. If an override's languageCode matches
 * the current language, the first such record replaces the swatch entirely, with no per-field
 * fallback.
 */
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Messaging;
using TMPro;
using UnityEngine;
using Messages = ValdaNo.Messaging.Messages;

namespace ValdaNo.UI.UStyles
{
public class TMPTypefacer : MonoBehaviour, IMessageSubscriber<Messages>
{
    private TMP_Text    text;
    public  TypefaceSwatch style;

    private void Awake() => GameStateBus.I.Register(this);

    private void OnDestroy() => GameStateBus.I.Unregister(this);

    private void OnEnable() => Apply();

    private void Apply()
    {
        if(text is null) text = GetComponent<TMP_Text>();
        if(text == null || style == null) return;

        var ovr = style.overrides.FirstOrDefault(r => LocSvc.I != null && r.languageCode == LocSvc.I.currentCode);

        if(ovr != null)
        {
            if(ovr.useFont)     text.font = ovr.font;
            if(ovr.useFontSize) text.fontSize = ovr.fontSize;
            if(ovr.useStyles)   text.fontStyle = ovr.styles;

            // Bold is forced after styles are set, so it wins: Italic styles with forceBold and
            // isBold give Italic plus Bold.
            if(ovr.forceBold)
            {
                if(ovr.isBold) text.fontStyle |= FontStyles.Bold;
                else text.fontStyle &= ~FontStyles.Bold;
            }

            if(ovr.useLineSpacing) text.lineSpacing = ovr.lineSpacing;
        }
        else
        {
            if(style.useFont) text.font     = style.font;

            if(style.useFontSize) text.fontSize = style.fontSize;

            if(style.useStyles) text.fontStyle = style.styles;

            if(style.forceBold)
            {
                if(style.isBold) text.fontStyle |= FontStyles.Bold;
                else text.fontStyle                &= ~FontStyles.Bold;
            }

            if(style.useLineSpacing) text.lineSpacing = style.lineSpacing;
        }
    }

    public void Process(Messages message)
    {
        if(message == Messages.LANGUAGE_CHANGE) Apply();
    }
}
}
