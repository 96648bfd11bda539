/*
 * Concrete trail checks and marks. Each check reports whether one UI element is complete: input
 * text filled, a nullable widget set, a selection made, or a task config valid. Each mark switches
 * a visual on or off when its step becomes current.
 */
using ValdaNo;
using ValdaNo.UI;
using ValdaNo.UI.UStyles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIEffects;

namespace WelraNix.PlayerTrail
{
    public class TrailCheckInputField : TrailCheck
    {
        public TMP_InputField inputField;

        public override bool Evaluate() => inputField.text.IsFilled();
    }

    public class TrailCheckNullable : TrailCheck
    {
        public NullableWidget nullable;

        public override bool Evaluate() => !nullable.isNull;
    }

    public class TrailCheckSelector : TrailCheck
    {
        public GameObject selector;

        /// <summary>
        /// With no ISingleSelector on the object, the check fails.
        /// </summary>
        public override bool Evaluate() => selector.GetComponent<ISingleSelector>()?.hasSelection ?? false;
    }

    public class TrailCheckTaskConfig : TrailCheck
    {
        public TaskConfigPanel taskConfig;

        public override bool Evaluate() => taskConfig.isValid;
    }

    public class TrailMarkImageColor : TrailMark
    {
        public Image       image;
        public ColorSwatch color;

        /// <summary>
        /// Turning the mark off restores white, not whatever color the image had before.
        /// </summary>
        public override void Show(bool state) => image.color = state ? (Color)color : Color.white;
    }

    public class TrailMarkUiEffectTweener : TrailMark
    {
        public UIEffectTweener tweener;

        public override void Show(bool state)
        {
            tweener.Restart();
            tweener.enabled = state;
        }
    }
}
