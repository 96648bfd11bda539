/*
 * Shows localized text from LocSvc for a key, an optional scope and suffix, and up to six
 * arguments. Set stores the key, scope, suffix and missing-text flag and then draws. SetArgs
 * redraws with those stored values and new arguments, so only the arguments change.
 */
using ValdaNo.Data;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
    public class LocTextWidget : MonoBehaviour
    {
        public TMP_Text field;
        public NullableWidget nullable;
        [Space]
        public string key;
        public string suffix;

        /// <summary>
        /// Only Set assigns these, so a key given in the scene is looked up with no scope.
        /// </summary>
        private object scope;
        private bool nullIfMissing;

        private void Reset()
        {
            field = GetComponent<TMP_Text>();
        }

        // A scene key that the code never sets (a lock reason) shows its text.
        private void Start()
        {
            if (field.text == "" && !string.IsNullOrEmpty(key))
                SetArgs();
        }

        public void Set(string key = null, object scope = null, string suffix = null, object arg0 = null, object arg1 = null,
            object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null, bool nullIfMissing = false)
        {
            // Every stored field is replaced, so leaving out scope or suffix clears values given
            // earlier.
            this.key = key;
            this.scope = scope;
            this.suffix = suffix;
            this.nullIfMissing = nullIfMissing;
            SetArgs(arg0, arg1, arg2, arg3, arg4, arg5);
        }

        public void SetArgs(object arg0 = null, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null,
            object arg5 = null)
        {
            // The key, not the resulting text, decides whether the null visuals show.
            if (nullable != null && nullable.CheckForNull(key))
            {
                field.text = "";
                return;
            }

            field.text = LocSvc.I.Get(key, scope, suffix, arg0, arg1, arg2, arg3, arg4, arg5, nullIfMissing);
        }

        public Color GetColor() => field.color;

        public void SetColor(Color color)
        {
            field.color = color;
        }
    }
}
