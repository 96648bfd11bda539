/*
 * Animates a panel between a folded and an unfolded height. Setting unfolded starts a DOTween
 * tween of ratio toward 1 or 0. Each ratio step sets the LayoutElement's minimum height by
 * interpolation and hides the contents at zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class FoldablePanel : MonoBehaviour
    {
        public LayoutElement layout;
        public RectTransform contents;
        public float foldedHeight;
        public float unfoldedHeight;
        public float duration = 0.25f;
        public Ease ease = Ease.InOutQuad;

        /// <summary>
        /// The panel starts fully unfolded, so ratio starts at 1.
        /// </summary>
        private bool _unfolded = true;
        private float _ratio = 1;
        private Tween tween;

        public bool unfolded
        {
            get => _unfolded;
            set
            {
                _unfolded = value;
                // Any running tween is killed first, so a quick reversal starts from the current
                // ratio instead of competing with the old tween.
                tween?.Kill();
                tween = DOTween.To(() => ratio, r => ratio = r, value ? 1f : 0f, duration).SetEase(ease);
            }
        }

        public float ratio
        {
            get => _ratio;
            set
            {
                _ratio = value;
                // With heights 40 and 200, ratio 0.5 gives 120.
                layout.minHeight = Mathf.Lerp(foldedHeight, unfoldedHeight, value);
                // Contents stay visible until ratio reaches exactly 0.
                contents.gameObject.SetActive(value > 0);
            }
        }
    }
}
