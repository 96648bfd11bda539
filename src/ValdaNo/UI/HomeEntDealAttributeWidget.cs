/*
 * Shows one home-entertainment deal attribute as a row with a localized name and either a level
 * number or a revenue amount with a background colored by score. One Set overload fills the name
 * and level from an attribute object. The other fills the name and revenue from an attribute id
 * and picks the background and text colors from the score. Both overloads first ask the optional
 * nullable component whether the input counts as null, and stop early if it does. Each display
 * field is optional and is updated only when assigned.
 */
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.UI.UStyles;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI {
    public class HomeEntDealAttributeWidget : MonoBehaviour {
        /*============================================================================*/
        #region COMPONENTS
        /*============================================================================*/
        [Header("Components")]
        public NullableWidget nullable;

        /*============================================================================*/
        #endregion
        #region FIELDS
        /*============================================================================*/
        [Header("Fields")]
        public LocTextWidget attributeName;
        public NumberWidget level;
        public CurrencyWidget revenue;

        [Space]
        public Image background;
        /// <summary>
        /// The name text uses txtNoScore when the score is -1 and txtWithScore for any other score.
        /// </summary>
        public ColorSwatch txtNoScore;
        public ColorSwatch txtWithScore;
        /// <summary>
        /// These are the background colors for scores 0 to 3 in order, from bkgBad for 0 up to
        /// bkgVeryGood for 3.
        /// </summary>
        public ColorSwatch bkgBad;
        public ColorSwatch bkgNormal;
        public ColorSwatch bkgGood;
        public ColorSwatch bkgVeryGood;

        /*============================================================================*/
        #endregion
        #region EVENTS
        /*============================================================================*/
        private UnityAction<bool> callback;

        /*============================================================================*/
        #endregion
        #region METHODS
        /*============================================================================*/
        public void Set(HomeEntDeal.Attribute attribute) {
            // `nullable &&` uses Unity's bool conversion of Object, so an unassigned or destroyed
            // component skips the null check and the row is still filled.
            if (nullable && nullable.CheckForNull(attribute)) return;

            // A null attribute can reach this line when there is no nullable component; the name
            // lookup then gets a null id and the level shows 0.
            attributeName?.Set(AncillariesSvc.I.GetHomeEntDealAttributeName(attribute?.id), DB.ancillaries);
            level?.Set(attribute?.level ?? 0);
        }
        /// <summary>
        /// A score of -1, the default, means no score: the background is hidden and the name uses
        /// txtNoScore.
        /// </summary>
        public void Set(string attrId, float revenue, int score = -1) {
            if (nullable && nullable.CheckForNull(attrId)) return;

            attributeName?.Set(AncillariesSvc.I.GetHomeEntDealAttributeName(attrId), DB.ancillaries);
            // The `this.` prefix is needed because the revenue parameter shadows the field.
            this.revenue?.Set(revenue);
            if (background != null) {
                background.gameObject.SetActive(score != -1);
                // For example, score 2 gives bkgGood, and -1 gives white on a hidden image; a
                // value outside -1 to 3, such as 5, keeps the current color while the background
                // stays shown.
                background.color = score switch {
                    -1 => Color.white,
                    0 => bkgBad,
                    1 => bkgNormal,
                    2 => bkgGood,
                    3 => bkgVeryGood,
                    _ => background.color
                };
            }
            attributeName?.SetColor(score == -1 ? txtNoScore : txtWithScore);
        }

        #endregion
    }
}
