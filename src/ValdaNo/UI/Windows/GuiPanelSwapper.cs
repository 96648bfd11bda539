/*
 * Switches which of several GuiPanels is shown, remembering the current panel and the one that
 * last left it. Each swap first instantly closes the older previous panel, so only the outgoing
 * and incoming panels can animate together. It then closes the outgoing current panel and opens
 * the new one, either animated or instantly. The GuiFlags transition lock is refreshed every frame
 * and after each swap. The lock is held while the current panel is not fully opened.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ValdaNo.UI
{
public class GuiPanelSwapper : MonoBehaviour
{
	// Fields
	//-------

     public UnityEvent onSwap;

#region debug
     [Header("Debug")]
     public GuiPanel current;
    [SerializeField] bool showLifecycle;
    [SerializeField] bool pauseOnSwap;

     GuiPanel previous;
#endregion

	// Accessors
	//----------

    public bool isInTransition => current != null && current.state != GuiPanel.States.OPENED;

    bool inGame => GameStateManager.I.state == GameStateManager.GameState.InGame;

	// Callbacks
	//----------

    private void Update()
    {
        GuiFlags.SetTransitionLock(this, isInTransition);
    }
    
    
    void OnDisable() {
        // Disabling a GuiPanel set will hide all of them instantly
        // If we detect this, reopen the current and close the previous
        if (!inGame)
            return;

        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanelSet: Disable");

        if (current != null && current.state != GuiPanel.States.OPENED)
            current.InstantOpen();

        if (previous != current && previous != null && previous.state != GuiPanel.States.CLOSED)
            previous.InstantClose();
    }


	// Implementation
	//---------------

    public void InstantSwapTo(GuiPanel panel)
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanelSet: Swap to " + panel?.name + " - instant");

        // A null panel closes everything: the current panel becomes previous and is closed, and
        // current becomes null, which clears isInTransition.
        if (panel == null)
        {
            // Close it all
            previous?.InstantClose();

            previous = current;
            current = null;

            previous?.InstantClose();

            onSwap?.Invoke();
            GuiFlags.SetTransitionLock(this, isInTransition);

            return;
        }

        // Choosing the panel that is already current reopens it without raising onSwap or touching
        // previous.
        if (current == panel)
        {
            // Just re-open it
            current.InstantOpen();
            GuiFlags.SetTransitionLock(this, isInTransition);
            return;
        }

        onSwap?.Invoke();

        previous?.InstantClose();

        // Example: with previous B and current A, swapping to C closes B, then previous becomes A
        // and current becomes C, A closes and C opens.
        previous = current;
        current = panel;

        previous?.InstantClose();
        current?.InstantOpen();

        GuiFlags.SetTransitionLock(this, isInTransition);
    }

    
    public void SwapTo(GuiPanel panel)
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanelSet: Swap to " + panel?.name);

        if (panel == null)
        {
            // Close it all
            previous?.InstantClose();

            previous = current;
            current = null;

            previous?.Close();

            onSwap?.Invoke();
            GuiFlags.SetTransitionLock(this, isInTransition);

            return;
        }

        if (current == panel)
        {
            // Just re-open it
            current.Open();
            GuiFlags.SetTransitionLock(this, isInTransition);
            return;
        }
        
        previous?.InstantClose();

        previous = current;
        current = panel;

        // Unlike the instant form, onSwap is raised after the fields change, so handlers already
        // see the new current panel.
        onSwap?.Invoke();

        previous?.Close();
        current.Open();

        GuiFlags.SetTransitionLock(this, isInTransition);
    }
    
    
}
}
