/*
 * Binds one toggle to one game speed: switching it on sets the player's speed, and core-loop
 * speed-change messages sync its state.
 */
using UnityEngine;
using UnityEngine.UI;

using ValdaNo.Messaging;

namespace ValdaNo.UI {
   [DisallowMultipleComponent]
   [RequireComponent(typeof(Toggle))]
   public class TimeSpeedToggle : MonoBehaviour, IMessageSubscriber<CoreLoopMsg> {
      public Toggle       toggle;
      public GameTimeSvc.Speed speed;

      void Reset() {
         toggle = GetComponent<Toggle>();
      }

      void Awake() {
         CoreLoopBus.I.Register(this);
         toggle.onValueChanged.AddListener(OnToggleChanged);
      }

      /// <summary>
      /// Switching off is refused by restoring the toggle silently, so a speed can only be left by
      /// choosing another one.
      /// </summary>
      void OnToggleChanged(bool state) {
         if(state == false) {
            toggle.SetIsOnWithoutNotify(true);
            return;
         } 
         
         GameTimeSvc.I.SetPlayerSpeed(speed);
      }

      public void Process(CoreLoopMsg message) {
         if(message.type == CoreLoopEvents.SPEED_CHANGE) {
            // Set without notify, so syncing never calls SetPlayerSpeed again; toggles for other
            // speeds turn off here.
            toggle.SetIsOnWithoutNotify(GameTimeSvc.I.playerSpeed == speed);
         }
      }
   }
}
