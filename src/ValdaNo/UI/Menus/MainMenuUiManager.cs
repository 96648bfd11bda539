/*
 * Main menu access point: a static instance opens the menu, settings, save/load, confirmation and
 * consent windows and toggles a background underlay. Awake attaches the landing and UI canvases to
 * their cameras.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI {
    public class MainMenuUiManager : MonoBehaviour {
        public static MainMenuUiManager I { get; private set; }

        public Canvas landingCanvas;
        public Canvas uiCanvas;

        [Header("Backgrounds")]
        public RectTransform underlay;

        [Header("Windows")]
        public GuiWindow mainMenu;
        public GuiWindow settingsWindow;
        public SaveSlotWindow saveWindow;
        public OkCancelWindow okCancel;
        public GuiWindow dataCollection;

        private void Awake() {
            I = this;
            // Needs GameCameras.I assigned before this Awake runs, as with the in-game manager.
            landingCanvas.worldCamera = GameCameras.I.landingCamera;
            uiCanvas.worldCamera = GameCameras.I.inGameUiCamera;
        }

        public void OpenMainMenu() {
            mainMenu.StackModal();
        }

        public void HideMainMenu() {
            // Removes the menu with InstantDestack, while the openers here all stack.
            mainMenu.InstantDestack();
        }

        public void OpenSettingsWindow() {
            settingsWindow.Stack();
        }

        public void OpenLoadWindow() {
            // Save and load share one window, so the mode must be set before Stack for it to open
            // in the right mode.
            saveWindow.mode = SaveSlotWindow.Modes.LOAD;
            saveWindow.window.Stack();
        }

        public void OpenSaveWindow() {
            saveWindow.mode = SaveSlotWindow.Modes.SAVE;
            saveWindow.window.Stack();
        }

        public void OpenOkCancel(string titleKey, string labelText, Action callback) {
            // The fourth argument is always passed as null.
            okCancel.Show(titleKey, labelText, callback, null);
        }

        public void OpenDataCollectionConsent() {
            dataCollection.Stack();
        }

        public void HideUnderlay() {
            underlay.gameObject.SetActive(false);
        }

        public void OpenUnderlay() {
            underlay.gameObject.SetActive(true);
        }

    }
}
