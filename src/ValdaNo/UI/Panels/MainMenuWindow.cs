/*
 * Main menu. Each frame it enables Continue and Load only when a save slot is active, meaning not
 * -1, and the window stack is either empty or contains this window. Continue loads the active slot
 * directly, while Load opens the load window.
 */
using UnityEngine;
using UnityEngine.UI;

using ValdaNo.Data;
using ValdaNo.Services;

namespace ValdaNo.UI
{
    public class MainMenuWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;
        public Button continueButton;
        public Button loadGameButton;

        private void Update()
        {
            var isWindowUnstacked = !WindowStacker.I.isInStack || WindowStacker.I.IsIn(guiWindow);
            var activeSlot = SavesSvc.I.activeSlot;

            continueButton.interactable = activeSlot != -1 && isWindowUnstacked;
            loadGameButton.interactable = activeSlot != -1 && isWindowUnstacked;
        }

        public void CmdContinue()
        {
            GameStateManager.I.LoadSession(SavesSvc.I.activeSlot);
        }

        public void CmdLoadGame()
        {
            MainMenuUiManager.I.OpenLoadWindow();
        }

        public void QuitGameCmd()
        {
            GameStateManager.I.QuitGame();
        }
    }
}
