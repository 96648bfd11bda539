/*
 * Slides a toggle's target image horizontally between a base position and a shifted "on" position,
 * snapping on enable and tweening on each value change.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace ValdaNo.UI {
   [RequireComponent(typeof(Toggle))]
   public class ToggleAnimator : MonoBehaviour {
      
      public int onOffset = 30;
      public float duration = .1f;
      public Ease easing = Ease.InCubic;


      public Toggle toggle;
      public Image target;
      
      /// <summary>
      /// Captured in Awake as the "off" x position, e.g. base 10 with onOffset 30 gives 40 when on.
      /// </summary>
      float baseOffset;        

      void OnValidate() {
         toggle = GetComponent<Toggle>();
      }

      void Awake() { 
         toggle.onValueChanged.AddListener(SignalChange);
         baseOffset = target.rectTransform.anchoredPosition.x;
      }

      void OnEnable() {
         var rt = target.rectTransform; 
         
         // Snaps without animation so a re-enabled toggle appears in its current state at once.
         rt.anchoredPosition = new Vector2(baseOffset + (toggle.isOn?onOffset:0), rt.anchoredPosition.y);
      }

      void SignalChange(bool isOn) {
         var rt = target.rectTransform;
         var goal = new Vector2(baseOffset + (isOn ? onOffset : 0), rt.anchoredPosition.y);

         // SetUpdate(true) makes the tween ignore Time.timeScale, so it still plays while the game
         // is paused.
         DOTween.To(()=> rt.anchoredPosition, (v2)=> rt.anchoredPosition = v2,  goal, duration).SetEase(easing).SetUpdate(true);
      }
      }
   }
