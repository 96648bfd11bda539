/*
 * Widget whose locked flag can be set but not read through this interface.
 */
namespace ValdaNo.UI {
	public interface ILockableWidget {
		bool locked { set; }
	}
}
