using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ValdaNo.UI
{
/// <summary>
/// Keeps windows in LIFO order; only the topmost can be destacked.
/// </summary>
public class WindowStacker : MonoBehaviour
{
	// Fields
	//-------

    public static WindowStacker I;

    /// <summary>
    /// windowStack and initStack are always pushed and popped together, so matching Peek calls pair
    /// a window with its init callback.
    /// </summary>
    readonly Stack<GuiWindow> windowStack = new Stack<GuiWindow>();
    readonly Stack<Action> initStack      = new Stack<Action>();

     public UnityEvent onEnter, onStacked, onExit;

    GuiWindow latest;
    GuiWindow modalLock;           // When not null, will lock the Destack down to this window

	// Accessors
	//----------

    public int count => windowStack.Count;

    public bool isInStack => windowStack.Count > 0;

    public bool isInModal => modalLock != null;

    /// <summary>
    /// In transition while the window last stacked or destacked is neither fully opened nor fully
    /// closed.
    /// </summary>
    public bool isInTransition => latest != null && latest.state != GuiPanel.States.OPENED && latest.state != GuiPanel.States.CLOSED;


	// Callbacks
	//----------

    void Awake()
    {
        I = this;
    }
    
    
    void Update()
    {
        // Refreshed every frame so the lock clears once an animation finishes.
        GuiFlags.SetTransitionLock(this, isInTransition);

        if (windowStack.Count == 0)
            return;

        var top  = windowStack.Peek();
        var init = initStack.Peek();

        // A window that hasn't opened yet should have disabled interactions
        top.interactable = top.state == GuiPanel.States.OPENED;

        // When there are no animations on-going, open the top window if it is still closed
        if (!isInTransition && top.state == GuiPanel.States.CLOSED)
        {
            // init runs before Open, so content is prepared before the window shows.
            init?.Invoke();
            top.Open();
            latest = top;
        }
    }


	// Implementation
	//---------------

    public void Stack(GuiWindow window, bool modal = false, Action init = null)
    {
        // onEnter fires only when the stack goes from empty to one window.
        if (windowStack.Count == 0)
            onEnter.Invoke();       // we're entering the wherever-we-are layer
        
        // Lock in the modal state only
        if (modal && modalLock == null)
            modalLock = window;

        // Dim the previously topmost window
        if (windowStack.Count > 0)
            windowStack.Peek().interactable = false;

        windowStack.Push(window);
        initStack.Push(init);
        // Tracking the new window makes isInTransition follow its opening.
        latest = window;

        // Until windowStack is visited in Update, keep the window interactions "locked"
        window.interactable = false;

        // Since we're not in a transition anymore at this point, no need to defer
        if (init != null) init();

        // Force close the window so it can be re-opened right away with a proper direction
        if (window.state != GuiPanel.States.CLOSED)
            window.InstantClose();

        window.Open();

        onStacked?.Invoke();

        GuiFlags.SetTransitionLock(this, isInTransition);
    }


    public void DestackAll(bool instant = false)
    {
        // Cleared first; each Destack call then pops the current top until the stack is empty,
        // firing onExit once.
        modalLock = null;

        while (windowStack.Count > 0)
            Destack(windowStack.Peek(), instant);
    }


    public void DestackTopmost(bool instant = false)
    {
        if (windowStack.Count > 0)
            Destack(windowStack.Peek(), instant);
    }


    public void Destack(GuiWindow window, bool instant = false)
    {
        // An empty stack or a window below the top is ignored.
        if (windowStack.Count == 0 || windowStack.Peek() != window)
            return;

        var top = windowStack.Pop();
       initStack.Pop();
        // Tracking the popped window makes isInTransition follow its closing.
        latest = top;

        // Remove the modal lock then the provided window was that modal
        if (modalLock == top)
            modalLock = null;

        if (windowStack.Count == 0)
            onExit.Invoke();        // no more window left, we're leaving wherever-we-are

        // First remove the window from stack and raise the previous one
        top.interactable = false;

        // Then close the specified window
        if (instant)
            top.InstantClose();
        else
            top.Close();

        GuiFlags.SetTransitionLock(this, isInTransition);

        if (windowStack.Count == 0)
            return;

        var next = windowStack.Peek();
       initStack.Peek();

        // The window underneath becomes interactable only once fully opened; otherwise Update
        // enables it later.
        next.interactable = next.state == GuiPanel.States.OPENED;
    }


    public bool IsIn(GuiWindow refWindow)
    {
        // True only for the topmost window, not for windows lower in the stack.
        return refWindow != null && windowStack.Count > 0 && refWindow == windowStack.Peek();
    }
}
}
