/*
 * Switches the game into demo mode when the game-state bus delivers a DEMO message: the UI gets
 * its demo flag and the game clock is limited to the configured start and end years. Registration
 * happens in Awake, so GameStateBus.I must already exist by then.
 */
using ValdaNo.Messaging;
using ValdaNo.UI;
using UnityEngine;

namespace ValdaNo.Services
{
    public class DemoSvc : MonoBehaviour,
                           IMessageSubscriber<Messages>
    {
        public static DemoSvc I { get; private set; }

        void Awake()
        {
            I = this;
            
            GameStateBus.I.Register(this);
        }

        public int startGameYear        = 1980;
        public int endGameYear          = 1990;

        public void Process(Messages message)
        {
            // A disabled component stays registered but ignores every message.
            if (!enabled) return;

            switch (message)
            {
                case Messages.DEMO:
                    Debug.Log($"Setup demo mode...");
                    InGameUiManager.I.demoMode               = true;
                    GameTimeSvc.I.startGameYear              = startGameYear;
                    GameTimeSvc.I.endGameYear                = endGameYear;
                    break;
            }
        }
    }
}
