// Stand-in for UnityEngine.UI (Unity's uGUI module): Graphic, Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color tint = Color.white;

        /// <summary>
        /// Setting only stores the colour; Unity's setter also marks the graphic's vertices dirty.
        /// </summary>
        public Color color { get => tint; set => tint = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
