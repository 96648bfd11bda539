/*
 * Draws one save slot for the save/load window: it reads the slot's info from the saves service,
 * then enables or disables the buttons and shows either the empty placeholder or the save details.
 * It redraws on enable and whenever the window refreshes it after a save or delete.
 */
using UnityEngine;
using UnityEngine.UI;

using ValdaNo.Services;
using ValdaNo.Data;
using ValdaNo.UI.Tooltips;
using ValdaNo.Rules;
using UnityEngine.Internal;



#pragma warning disable CS0618

namespace ValdaNo.UI{
   public class SaveSlotWidget : MonoBehaviour {
      public SaveSlotWindow window;
      public Button button;
      public Button deletion;
      /// <summary>
      /// Slot index passed to the saves service and read back by the window when this slot is
      /// triggered.
      /// </summary>
      public int slot;
      
      [Space]
      public RectTransform emptyVisuals;
      public RawTextWidget studioName;
      public RawTextWidget saveTime;
      public DateWidget date;
      public LocTextWidget industry;

      [Space]
      public GameObject activeSlotMarker;

      /// <summary>
      /// The window field must be assigned before this runs, since Refresh reads its mode.
      /// </summary>
      public void OnEnable() {
         Refresh();
      }

      public void Refresh() {
         var info = SavesSvc.I.GetInfo(this.slot);

         // Saving is allowed into any slot, loading only from a filled one.
         this.button.interactable = window.mode==SaveSlotWindow.Modes.SAVE || info.empty==false;
         // The delete button appears only while loading, and only on a filled slot.
         this.deletion?.gameObject.SetActive(window.mode == SaveSlotWindow.Modes.LOAD && !info.empty);
         
         this.emptyVisuals?.gameObject.SetActive(info.empty);
         this.studioName?   .gameObject.SetActive(!info.empty);
         this.saveTime?     .gameObject.SetActive(!info.empty);
         this.date?         .gameObject.SetActive(!info.empty);
         this.industry?     .gameObject.SetActive(!info.empty);

         this.activeSlotMarker?.SetActive(SavesSvc.I.activeSlot == this.slot);

         // Empty slots stop here; their detail widgets were hidden above, so stale text is never
         // visible.
         if(info.empty) return;

         this.studioName      ?.Set(info.studioName);
         // Shown as short date, colon, short time, in the current culture's formats.
         this.saveTime        ?.Set(info.saveTime.ToShortDateString() + ": " + info.saveTime.ToShortTimeString());
         this.date            ?.Set(info.date);
         this.industry        ?.Set(info.industryId, DB.industries);
      }
   }
}
