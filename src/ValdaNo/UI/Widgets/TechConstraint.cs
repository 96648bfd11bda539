/*
 * Enables a Selectable only while every listed technology is unlocked, re-checked on enable and/or
 * every frame while in game.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

using ValdaNo.Research;

namespace ValdaNo.UI {
   public class TechConstraint : MonoBehaviour, IConstraint {
      public Selectable selectable;
      public List<string> techIds;

      [FormerlySerializedAs("autoRefresh")]
      public bool onUpdate;
      public bool onEnable = true;

      void OnValidate() {
         if(selectable is null) selectable = GetComponent<Selectable>();
      }

      void OnEnable() { 
         if(!Game.isInGame || !onEnable) return;  
         selectable.interactable = Evaluate(); 
      }

      void Update() {
         if(!Game.isInGame || !onUpdate) return;
         selectable.interactable = Evaluate(); 
      }

      public bool Evaluate() {
         // The non-short-circuit & queries every id; an empty list yields true, so the control
         // stays enabled.
         return techIds.Aggregate(true, (current, id) => current & TechSvc.I.IsUnlocked(id) );
      }
   }
}
