/*
 * Gives singleton access to the mouse position; Init must run once Mouse.current exists and before
 * pointerPos is read.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace ValdaNo
{
    public class InputSvc : MonoBehaviour
    {
        public static InputSvc I { get; private set; }

        private Mouse mouse;

        public Vector2 pointerPos => mouse.position.ReadValue();

        private void Awake() => I = this;

        public void Init() => mouse = Mouse.current;
    }
}
