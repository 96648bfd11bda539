/*
 * Runs the save/load slot list in one of two modes. Clicking a slot loads it directly in LOAD
 * mode. In SAVE mode it saves, asking for confirmation first if the slot is filled. Deleting
 * always asks first. After each save or delete all slot widgets are redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using ValdaNo.Data;
using ValdaNo.Services;


#pragma warning disable CS0618

namespace ValdaNo.UI{
   public class SaveSlotWindow : MonoBehaviour {
      public enum Modes{ SAVE, LOAD }

      public GuiWindow window;
      
      [Space]
      public RectTransform saveModeTitle;
      public RectTransform loadModeTitle;

      [Space]
      public List<SaveSlotWidget>  slots;

      /// <summary>
      /// Must be set before the object is enabled; OnEnable picks the matching title from it, and
      /// the slots read it when they refresh.
      /// </summary>
      [HideInInspector]
      public Modes mode;
      
      public void OnEnable() {
         saveModeTitle?.gameObject.SetActive(mode    == Modes.SAVE);
         loadModeTitle?.gameObject.SetActive(mode    == Modes.LOAD);
      }

      public void Trigger(SaveSlotWidget widget) {
         // Loading hands over to the game state manager at once, without confirmation or refresh.
         if(this.mode == Modes.LOAD ) {  
            GameStateManager.I.LoadSession(widget.slot);
            return;
         } 

         if(!SavesSvc.I.GetInfo(widget.slot).empty) {
            var key = "HUD.SaveOverwrite.Title";
            var msg = LocSvc.I.Get("HUD.SaveOverwrite.Label");

            // The overwrite happens only in the OK callback; cancelling leaves the slot untouched
            // and skips the refresh.
            MainMenuUiManager.I.OpenOkCancel(key, msg, ()=>{
               GameStateManager.I.SaveSession(widget.slot);
               this.Refresh(); 
            });
            return;
         }

         GameStateManager.I.SaveSession(widget.slot);
         this.Refresh(); 
      }

      public void Delete(SaveSlotWidget widget) {
         var key = "HUD.SaveDelete.Title";
         var msg = LocSvc.I.Get("HUD.SaveDelete.Label");

         MainMenuUiManager.I.OpenOkCancel(key, msg, ()=>{
            SavesSvc.I.Delete(widget.slot); 
            this.Refresh();
         });
      }

      /// <summary>
      /// Redraws every slot, so the labels, markers and button states match the saves service after
      /// a change.
      /// </summary>
      void Refresh() {
         slots.ForEach( x => x.Refresh() );
      }
   }
}
