using UnityEngine;

namespace WelraNix.UI.LiveControls
{
/// <summary>
/// Contract exposing a control's transform, current state and profile.
/// </summary>
public interface ILiveControl
{
    Transform          transform { get; }
    ILiveControlState  state     { get; }
    LiveControlProfile profile   { get; }
}
}
