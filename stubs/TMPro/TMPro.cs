// Stand-in for TextMeshPro (TMPro): TMP_Text, TextMeshProUGUI, TMP_InputField, TMP_FontAsset, FontStyles.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32,
        Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private FontStyles m_fontStyle;
        [SerializeField] private float m_lineSpacing;
        private TMP_FontAsset m_fontAsset;

        public virtual string text { get => m_text; set => m_text = value; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => SetText(value, true); }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (value == m_Text) return;
            m_Text = value;
            if (sendCallback) onValueChanged.Invoke(m_Text);
        }
    }
}
