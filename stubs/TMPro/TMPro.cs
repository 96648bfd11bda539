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
        Bold = 1
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TMP_Text : Graphic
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
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set
            {
                SetTextWithoutNotify(value);
                onEndEdit.Invoke(m_Text);
            }
        }

        public void SetTextWithoutNotify(string input) => m_Text = input ?? "";
    }
}
