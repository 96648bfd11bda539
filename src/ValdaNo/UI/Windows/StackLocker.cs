/*
 * Makes a set of selectables and canvas groups non-interactable while WindowStacker reports them
 * covered. In window mode that is when a window is stacked and refWindow is not the top one; in
 * modal mode it is while a modal lock exists. The lock is re-evaluated every frame, reapplied only
 * when it changes, and released on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
public class StackLocker : MonoBehaviour
{
	// Types
	//------

    public enum Modes
    {
        WINDOW,
        MODAL
    }


	// Fields
	//-------

     public Modes mode;
     public GuiWindow refWindow;

     public List<Selectable> selectables;
     public List<CanvasGroup> groups;

     bool locked;


	// Callbacks
	//----------

    void Awake()
    {
        // Awake only computes the flag; OnEnable applies it.
        locked = Eval();
    }


    void OnEnable()
    {
        // Update the lock before the first Update call
        // to avoid one-frame flashing in a wrong state
        locked = Eval();
        SetLock();
    }


    void OnDisable()
    {
        // Release all locks
        locked = false;
        SetLock();
    }


	// Implementation
	//---------------

    bool Eval()
    {
        // Example: with refWindow A and a stack of A then B this is true; once B is destacked, A
        // is on top and it returns false.
        return
            (mode == Modes.WINDOW && WindowStacker.I.isInStack && !WindowStacker.I.IsIn(refWindow)) ||
            (mode == Modes.MODAL  && WindowStacker.I.isInModal);
    }


    void Update()
    {
        if (locked != Eval())
        {
            locked = Eval();
            SetLock();
        }
    }


    void SetLock()
    {
        foreach (var selectable in selectables)
            selectable.interactable = !locked;

        foreach (var group in groups)
            group.interactable = !locked;
    }
}
}
