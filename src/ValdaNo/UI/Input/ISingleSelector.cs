/*
 * Selector with a settable onSelected callback and a read-only hasSelection flag.
 */
using System;
namespace ValdaNo.UI {
	public interface ISingleSelector {
		Action onSelected { get; set; }

		bool hasSelection {get;}
	}
}
