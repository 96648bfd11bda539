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
        [SerializeField] private string content = "";
        [SerializeField] private float size = 36f;
        [SerializeField] private FontStyles style;
        [SerializeField] private float spacing;
        private TMP_FontAsset fontAsset;

        public string text { get => content; set => content = value; }
        public TMP_FontAsset font { get => fontAsset; set => fontAsset = value; }
        public float fontSize { get => size; set => size = value; }
        public FontStyles fontStyle { get => style; set => style = value; }
        public float lineSpacing { get => spacing; set => spacing = value; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        [SerializeField] private string content = "";

        public string text
        {
            get => content;
            // Raises onEndEdit on every set; TextMeshPro raises onValueChanged here instead, and
            // onEndEdit only when the user ends editing.
            set
            {
                SetTextWithoutNotify(value);
                onEndEdit.Invoke(content);
            }
        }

        public void SetTextWithoutNotify(string input) => content = input ?? "";
    }
}
