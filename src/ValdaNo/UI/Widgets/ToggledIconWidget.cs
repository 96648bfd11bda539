/*
 * Shows an icon whose colour reflects an on/off state, with a matching tooltip. Set loads the
 * sprite and state unless the nullable helper takes over for the id; SetState only recolours. The
 * tooltip picks the on or off key and can insert the id into the text.
 */
using UnityEngine;
using UnityEngine.UI;

using ValdaNo.UI.UStyles;
using ValdaNo.Services;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.UI.Tooltips;
using ValdaNo.Rules;
using UnityEngine.Internal;



#pragma warning disable CS0618

namespace ValdaNo.UI{
   [RequireComponent(typeof(Image))]
   public class ToggledIconWidget : MonoBehaviour, ITooltipSource {
      public IconSizes size = IconSizes.SMALL_24;
      public Image image;
      public NullableWidget nullable;

      [Space]
      public bool isOn = false;
      public ColorSwatch colorOn;
      public ColorSwatch colorOff;
      
      [Header("Tooltips")]
      public bool injectKey;
      public string tooltipKeyOn;
      public string tooltipKeyOff;


      string id;
      ILocalizationScope locScope;

      void Reset() {
         image = GetComponent<Image>();
      }
      public void SetState(bool isOn) {
         this.isOn = isOn;

         image.color = this.isOn ? colorOn : colorOff;
      }

      /// <summary>
      /// The id and scope are stored before the null check, so the tooltip still uses them when the
      /// nullable helper handles the id.
      /// </summary>
      public void Set(string id, bool isOn, IIconsScope icoScope = null, ILocalizationScope locScope = null) {
         this.id = id;
         this.locScope = locScope;

         // When the nullable helper reports the id as null, the sprite, colour and state are left
         // as they were.
         if(nullable != null && nullable.CheckForNull(id)) {
            return;
         }

         this.isOn = isOn;

         // An unfilled id clears the sprite instead of looking one up.
         this.image.sprite = id.IsFilled() ? IconsSvc.I.Get(id, icoScope, size) : null;
         this.image.color = this.isOn ? colorOn : colorOff;
      }

      /// <summary>
      /// Always active; there is never a header, only content.
      /// </summary>
      bool ITooltipSource.isActive => true;
      string ITooltipSource.GetHeader() => null;
      string ITooltipSource.GetContent() {
         var key = (isOn ? tooltipKeyOn : tooltipKeyOff);

         if(injectKey) {
            // The id is passed as the first injected value into the localised string.
            return LocSvc.I.Get(key, locScope, inject0: id);
         }

         return LocSvc.I.Get(key, locScope);
      } 
   }
}
