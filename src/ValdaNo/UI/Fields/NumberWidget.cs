/*
 * Formats a nullable number with the invariant culture and the format string, so under "N0" 1234.6
 * shows as "1,235"; a null value leaves the text empty.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
    public class NumberWidget : MonoBehaviour
    {
        public TMP_Text field;
        public NullableWidget nullable;
        public string format = "N0";

        private void Reset()
        {
            field = GetComponent<TMP_Text>();
        }

        public void Set(float? value)
        {
            if (nullable != null && nullable.CheckForNull(value))
            {
                field.text = "";
                return;
            }

            field.text = value?.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
