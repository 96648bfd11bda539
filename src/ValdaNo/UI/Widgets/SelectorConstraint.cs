/*
 * Makes a Selectable interactable only while a linked single-selector reports a selection,
 * re-checked on enable and/or every frame, and only while in game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace ValdaNo.UI {
   public class SelectorConstraint : MonoBehaviour, IConstraint {
      public Selectable selectable;

      [FormerlySerializedAs("autoRefresh")]
      public bool onUpdate;
      public bool onEnable = true;

      public GameObject selector;        

      ISingleSelector singleSelector;

      void OnValidate() {
         if(selectable is null) selectable = GetComponent<Selectable>();
      }

      /// <summary>
      /// Caches the selector's ISingleSelector once; changing the selector later does not refresh
      /// this.
      /// </summary>
      void Awake() {
         singleSelector = selector?.GetComponent<ISingleSelector>();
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
         // A missing selector yields false before the cached interface is touched.
         return selector != null && singleSelector.hasSelection; 
      }
   }
}
