namespace WelraNix.UI.LiveControls
{
/// <summary>
/// Exposes the owner's current OwnerStates value.
/// </summary>
public interface ILiveControlOwner
{
    OwnerStates state { get; }
}
}
