/*
 * Enables a Selectable only while enough staff are available across the listed roles, re-checked
 * on enable and/or every frame while in game.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

using ValdaNo.Entities;
using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.UI {
   public class StaffConstraint : MonoBehaviour, IConstraint {
      public Selectable selectable;
      public List<string> roles;
      public int minCount = 1;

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
         // Available counts are summed over all roles, e.g. counts 0 and 2 with minCount 1 give 2
         // ≥ 1, true. An empty role list sums to 0.
         return roles.Sum(id => StaffSvc.I.GetAvailableCount(id)) >= minCount;
      }
   }
}
