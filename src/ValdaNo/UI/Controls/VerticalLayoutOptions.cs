/*
 * Optionally turns a VerticalLayoutGroup off while its object has no children and back on when
 * children appear. It checks every frame, in edit mode as well as in play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [ExecuteInEditMode, RequireComponent(typeof(VerticalLayoutGroup))]
    public class VerticalLayoutOptions : MonoBehaviour
    {
        public VerticalLayoutGroup group;
        public RectTransform layoutRoot;
        public bool disableOnEmpty;

        private void Reset()
        {
            group = GetComponent<VerticalLayoutGroup>();
        }

        private void Update()
        {
            if (disableOnEmpty && group.enabled != (transform.childCount != 0))
            {
                group.enabled = transform.childCount != 0;
                // The layout is rebuilt only when the enabled state flips.
                LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRoot);
            }
        }
    }
}
