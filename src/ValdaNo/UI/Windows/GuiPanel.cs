/*
 * Drives a UI panel through closed, opening, opened and closing states, with any number of
 * TransitionFx components animating each change. Open, Close and their instant forms all go
 * through SetTargetState. It stops any running coroutine and points every transition in the new
 * direction. It then either settles the state at once or starts CoOpen or CoClose, which wait
 * until no transition reports motion. Init runs lazily on first use of state or SetTargetState, or
 * in Awake, and derives the active flag, transition poses and state from startState. Raycast
 * blocking follows both the state and a separate interaction lock.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using WelraNix.UI.LiveControls;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace ValdaNo.UI
{
public class GuiPanel : MonoBehaviour, ILiveControlOwner
{
	// Types
	//------

	public enum StartStates
	{
        CLOSED,
        OPENED,
    }

    public enum States
    {
        CLOSED,
        OPENING,
        OPENED,
        CLOSING,
    }


	// Fields
	//-------

    public  CanvasGroup canvasGroup;
    public  bool        keepEnabled;
    public  StartStates startState;
    public  List<TransitionFx> transitions;

     [Space]
    public  UnityEvent onInit;
    public  UnityEvent onOpen;
    public  UnityEvent onOpened;
    public  UnityEvent onClose;
    public  UnityEvent onClosed;

#region debug
     [Header("Debug")]
    [SerializeField] States _state;
    [SerializeField] bool   showLifecycle;
    [SerializeField] bool   pauseOnOpen;
    [SerializeField] bool   pauseOnClose;

    bool        initialized;
    Coroutine   coroutine;
    /// <summary>
    /// True after interactable was last set to false; while true it blocks raycasts even when the
    /// panel is fully opened.
    /// </summary>
    bool        interactionLock;
#endregion


	// Accessors
	//----------

    public bool interactable
    {
        set
        {
            // interactionLock holds the inverse of the requested value, so equality means the
            // request differs from the current setting; repeating the current value does nothing.
            if (interactionLock == value)
            {
                interactionLock = !value;
                UpdateInteractable();
            }
        }
    }


    void UpdateInteractable() {
        if (canvasGroup == null) return;
        // Input reaches the panel only when it is fully opened and not locked, so raycasts are
        // blocked during both transitions and while closed.
        canvasGroup.blocksRaycasts = state == States.OPENED && !interactionLock;
    }
	
    OwnerStates ILiveControlOwner.state {
        get {
            // Opened and closed both report idle; only the two moving states report showing or
            // hiding.
            return state switch {
                States.OPENING => OwnerStates.SHOWING,
                States.CLOSING => OwnerStates.HIDING,
                States.OPENED => OwnerStates.IDLE,
                States.CLOSED => OwnerStates.IDLE,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }


	// Callbacks
	//----------

    void Awake()
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanel: Awake");

        // Walking backwards keeps indices valid while removing, and afterwards WaitForTransitions
        // can read every entry without a null check.
        for (var i = transitions.Count-1 ; i >= 0 ; --i) {
            if (transitions[i] == null) {
                Debug.LogWarning($"[UI] [{gameObject.name}] Missing transition");
                transitions.RemoveAt(i); // sparse list cleanup
            }
        }

        if (!initialized)
            Init();
    }


    protected virtual void OnEnable()
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanel: Enable");
    }


    protected virtual void OnDisable()
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanel: Disable");
    }


	// Implementation
	//---------------

    protected virtual void Init()
    {
       onInit.Invoke();

        initialized = true;

        // First init the panel activity state
        gameObject.SetActive(keepEnabled || startState == StartStates.OPENED);

        // Then init all the transitions to the same state
        foreach (var transition in transitions)
            transition?.SetState(startState == StartStates.OPENED, true);

        state = startState == StartStates.OPENED ? States.OPENED : States.CLOSED;
    }


    public States state
    {
        get
        {
            // Lazy init lets other components query a panel whose Awake has not run yet, for
            // example one that starts inactive.
            if (!initialized)
                Init();

            return _state;
        }
        private set
        {
            _state = value;
        }
    }


    public void SetTargetState(bool open, bool instant = false)
    {
        if (showLifecycle)
            Debug.Log($"[UI] [{gameObject.name}] GuiPanel: {(open ? "Open" : "Close")}{(instant ? " - instant" : "")}");

        if (!initialized)
            Init();

		// While the game is loading, every change is applied instantly.
		instant |= Game.isLoading;

        // A repeated open is ignored only for non-instant calls in play mode, so an instant open
        // still snaps the transitions; a repeated close is ignored in every case.
        if ((!instant && Application.isPlaying &&
             open && (state == States.OPENING || state == States.OPENED)) ||
            (!open && (state == States.CLOSING || state == States.CLOSED)))
                return;

        // Stop the running transition coroutine
        if (coroutine != null)
            StopCoroutine(coroutine);

        // Show the window right away to blend transitions together
        if (state == States.CLOSING && !keepEnabled)
            gameObject.SetActive(false);

        state = open ? States.OPENING : States.CLOSING;
        gameObject.SetActive(true);

        // Opening runs ProcessOpen before onOpen, while closing raises onClose before
        // ProcessClose.
        if (open)
        { ProcessOpen();  onOpen?.Invoke(); }
        else
        {       onClose?.Invoke();        ProcessClose(); }
        

        foreach (var transition in transitions)
            transition?.SetState(open, instant);

        // Lock the state if instant
        if (instant)
        {
            // An instant change skips the coroutine and settles the state, raycast blocking and
            // the final event within this call.
            state = open ? States.OPENED : States.CLOSED;

            UpdateInteractable();

            if (open)
                onOpened?.Invoke();
            else
                onClosed?.Invoke();
        }

        // Hide the window if we did instant
        if (instant && !open)
            gameObject.SetActive(keepEnabled);

        // Wait for the transition
        if (!instant)
        {
            gameObject.SetActive(true);
            
            // activeInHierarchy stays false under an inactive parent even after SetActive(true),
            // and no coroutine can start then, so the object is only set active for an open or
            // keepEnabled; the state stays OPENING or CLOSING.
            if (gameObject.activeInHierarchy)
                coroutine = StartCoroutine(open ? CoOpen() : CoClose());
            else
                // special case: if the panel is disabled, either hide or show it instantly
                gameObject.SetActive(open || keepEnabled);
        }
    }


    IEnumerator CoOpen()
    {
        yield return StartCoroutine(WaitForTransitions());

        state = States.OPENED;

        UpdateInteractable();

        // Snapping every transition to its end pose after the wait settles any that stopped just
        // short of it.
        foreach (var transition in transitions)
            transition?.SetState(true, true);

        onOpened?.Invoke();
    }


    IEnumerator CoClose()
    {
        // Runs while the state is CLOSING, so raycasts stay blocked for the whole closing
        // animation.
        UpdateInteractable();

        yield return StartCoroutine(WaitForTransitions());

        state = States.CLOSED;

        foreach (var transition in transitions)
            transition?.SetState(false, true);

        this.gameObject.SetActive(keepEnabled);

        onClosed?.Invoke();
    }


    public void Open()
    {
        SetTargetState(true, false);
    }


    public void InstantOpen()
    {
        SetTargetState(true, true);
    }


    public void Close()
    {
        SetTargetState(false, false);
    }


    public void InstantClose()
    {
        SetTargetState(false, true);
    }

    
    IEnumerator WaitForTransitions()
    {
        // Checks all transitions once per frame and yields at least once, so the wait lasts at
        // least one frame even when nothing moves.
        var inProgress = true;

        while (inProgress)
        {
            inProgress = false;

            foreach (var transition in transitions)
                inProgress |= transition.inTransition;

            yield return null;
        }
    }

    
    protected virtual void ProcessOpen(){}
    protected virtual void ProcessClose(){}

}
}
