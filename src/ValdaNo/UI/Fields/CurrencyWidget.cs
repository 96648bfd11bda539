/*
 * Shows a nullable amount through Currency.Format after truncating it to a whole number, so 1234.9
 * is formatted as 1234; a null value leaves the text empty.
 */
using TMPro;
using UnityEngine;

namespace ValdaNo.UI
{
    public class CurrencyWidget : MonoBehaviour
    {
        public TMP_Text field;
        public NullableWidget nullable;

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

            field.text = value == null ? null : Currency.Format((long)value.Value);
        }
    }
}
