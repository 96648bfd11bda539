/*
 * Tooltip provider with an isActive flag and methods that return header and content strings.
 */
namespace ValdaNo.UI.Tooltips {
	public interface ITooltipSource {
		bool isActive { get; }
		string GetHeader();
		string GetContent();
	}
}
