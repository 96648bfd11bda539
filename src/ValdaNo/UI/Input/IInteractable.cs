/*
 * Exposes a readable and writable interactable flag; IButtonBacked and IToggleBacked build on it.
 */
namespace ValdaNo.UI {
	public interface IInteractable {
		bool interactable { get; set; }

	}
}
