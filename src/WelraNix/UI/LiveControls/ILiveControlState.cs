/*
 * Live control contracts: a state is initialized with a control and reports its owner state; the
 * generic state pulls a control's value and refreshes its display, while the generic control
 * exposes its value, a set-only display and isNull.
 */
using UnityEngine;

namespace WelraNix.UI.LiveControls {
	/// <summary>
	/// Explicit values keep IDLE, SHOWING and HIDING fixed at zero to two.
	/// </summary>
	public enum OwnerStates { IDLE=0, SHOWING=1, HIDING=2 };

	public interface ILiveControlState {
		void Init(ILiveControl control);
		OwnerStates owner {get;}
	}

	public interface ILiveControlState<T> : ILiveControlState {
		void UpdateValue(ILiveControl<T> control);
		void UpdateDisplay(bool reset);
		bool setup {			get;		}
		bool clear {			get;		}
		bool change {			get;		}
        T display { get; set; }
	}

	public interface ILiveControl<T> : ILiveControl {
        T value { get; }
		T display { set; }
        bool isNull { get; }
	}
}
