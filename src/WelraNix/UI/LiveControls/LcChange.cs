/*
 * Enums for live control change kinds, hover, leave and click events, and visibility states.
 */
namespace WelraNix.UI.LiveControls {

    public enum LcChange {
        AUTO,
        SETUP,
        CLEAR,
        VALUE,
        TOUCH
    }

    public enum LcEvents {
        HOVER,
        LEAVE,
        CLICK
    }

    public enum LcStates {
        VISIBLE,
        HIDDEN
    }

}
