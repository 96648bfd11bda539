/*
 * Ties an in-game menu to the session: while the object is enabled the session is paused and an
 * optional underlay is shown. Menu buttons open the settings, load or save windows, or ask for
 * confirmation before leaving the session or quitting.
 */
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.UI
{
public class InGameMenuWindow : MonoBehaviour
{
	// Fields
	//-------
    public GuiWindow     guiWindow;
    public RectTransform underlay;
    
	// Implementation
	//---------------

    public void OnEnable()
    {
        GameStateManager.I.PauseSession();

        if (underlay != null)
            underlay.gameObject.SetActive(true);
    }


    public void OnDisable()
    {
        if (underlay != null)
            underlay.gameObject.SetActive(false);

        GameStateManager.I.ResumeSession();
    }

    public void ReturnToMain()
    {
        MainMenuUiManager.I.OpenOkCancel("HUD.ToMain.Title", LocSvc.I.Get("HUD.ToMain.Label"), () => {
            // Destacking instantly closes the window first; unless keepEnabled is set, this
            // deactivates it and resumes the session through OnDisable before the session ends.
            guiWindow.InstantDestack();
            GameStateManager.I.EndSession();
        });
    }


    public void QuitGame()
    {
        MainMenuUiManager.I.OpenOkCancel("HUD.Quit.Title", LocSvc.I.Get("HUD.Quit.Label"), () => {
            guiWindow.InstantDestack();
            GameStateManager.I.QuitGame();
        });
    }


    public void ShowSettings()
    {
        MainMenuUiManager.I.OpenSettingsWindow();
    }


    public void ShowLoadWindow()
    {
        MainMenuUiManager.I.OpenLoadWindow();
    }


    public void ShowSaveWindow()
    {
        MainMenuUiManager.I.OpenSaveWindow();
    }
}
}
