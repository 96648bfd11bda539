/*
 * A GuiPanel that publishes window open and close events on DcEventBus, tagged with its name,
 * whenever its object is enabled or disabled. It also forwards stacking requests to the
 * WindowStacker singleton.
 */
using FuseBox;
using ValdaNo.Messaging;
using UnityEngine;

namespace ValdaNo.UI
{
public class GuiWindow : GuiPanel
{
	// Callbacks
	//----------

    protected override void OnEnable()
    {
        base.OnEnable();

        DcEventBus.I.Publish(new DcEventMsg(DcEvents.UI_WINDOW_OPEN, name));
    }


    protected override void OnDisable()
    {
        base.OnDisable();

        DcEventBus.I.Publish(new DcEventMsg(DcEvents.UI_WINDOW_CLOSE, name));
    }

	// Implementation
	//---------------

    protected override void Init()
    {
        // State is already set after this call, so a window starting opened reaches
        // WindowStacker.Stack as OPENED, which closes it instantly and opens it again.
        base.Init();

        // There is an edge case for the initial window
        // that ends up being stacked but was set as opened
        if (startState == StartStates.OPENED)
            WindowStacker.I.Stack(this);
    }


    /// <summary>
    /// Reset runs in the editor when the component is added or reset, and picks up the CanvasGroup
    /// on the same object.
    /// </summary>
    void Reset()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

	// FlowBoard
	//----------

    public void Stack() => Stack((System.Action) null);
    public void StackModal() => StackModal((System.Action) null);


    public void Stack(System.Action init)
    {
            WindowStacker.I.Stack(this, false, init);
    }

    public void StackModal(System.Action init)
    {
            WindowStacker.I.Stack(this, true, init);
    }


    public void InstantDestack()
    {
            WindowStacker.I.Destack(this, true);
    }

    
    public void Destack()
    {
            WindowStacker.I.Destack(this);
    }

    public void DestackAll()
    {
            WindowStacker.I.DestackAll();
    }
}
}
