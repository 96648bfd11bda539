// Stand-in for UnityEngine.InputSystem (Unity's Input System package): Mouse with its position control; no device is read, the host or a test sets the value.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control
    {
        public Vector2 value;

        public Vector2 ReadValue() => value;
    }
}
