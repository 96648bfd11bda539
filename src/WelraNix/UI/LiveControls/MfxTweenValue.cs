/*
 * Animates a live control's shown value toward its actual value with DOTween, for int, float,
 * string and float-pair controls. Run stops this effect's earlier tween on the control, refreshes
 * the stored state, then tweens from the state's display to control.value. Each step writes
 * through Display, which keeps the state's display and the control's display equal. Killing the
 * tween snaps both to the value.
 */
using DG.Tweening;
using UnityEngine;

namespace WelraNix.UI.LiveControls
{
    [CreateAssetMenu(fileName = "MfxTweenValue", menuName = "WelraNix/LiveControls/MicroFx/Tween Value")]
    public class MfxTweenValue : MicroFxBase
    {
        public float duration = 0.5f;
        public Ease ease = Ease.Linear;
        public bool reset;

        /// <summary>
        /// Tween id shared by every tween this effect starts, so Kill with it touches only these
        /// tweens on a control.
        /// </summary>
        private const int VALUE = 5000;

        public override bool Validate(ILiveControl widget) => widget is ILiveControl<int> or ILiveControl<float> or ILiveControl<string>;

        public override void Run(ILiveControl control)
        {
            // Passing true completes a running tween before killing it. Its OnKill then writes
            // control.value into both displays before the new tween reads its start.
            DOTween.Kill(control, VALUE, true);
            switch (control)
            {
                case ILiveControl<int> intCtrl:
                {
                    var stateI = GetState(intCtrl);
                    stateI.UpdateDisplay(reset);
                    Display(intCtrl, stateI.display);
                    // Tweens from the stored display to control.value over duration. Passing true
                    // to SetUpdate makes it ignore Unity's time scale, so it still runs while the
                    // game is paused with timeScale 0.
                    DOTween.To(() => stateI.display, v => Display(intCtrl, v), intCtrl.value, duration)
                           .SetEase(ease)
                           .SetTarget(control)
                           .SetUpdate(UpdateType.Normal, true)
                           .SetId(VALUE)
                           .OnKill(() => Display(intCtrl, intCtrl.value))
                           .SetTarget(control);
                    return;
                }
                case ILiveControl<float> floatCtrl:
                {
                    var stateF = GetState(floatCtrl);
                    stateF.UpdateDisplay(reset);
                    Display(floatCtrl, stateF.display);
                    DOTween.To(() => stateF.display, v => Display(floatCtrl, v), floatCtrl.value, duration)
                           .SetEase(ease)
                           .SetTarget(control)
                           .SetUpdate(UpdateType.Normal, true)
                           .SetId(VALUE)
                           .OnKill(() => Display(floatCtrl, floatCtrl.value))
                           .SetTarget(control);
                    return;
                }
                case ILiveControl<string> stringCtrl:
                {
                    var stateS = GetState(stringCtrl);
                    stateS.UpdateDisplay(reset);
                    // A null display is replaced by an empty string, so the string tween has a
                    // start value.
                    stateS.display ??= "";
                    Display(stringCtrl, stateS.display);
                    DOTween.To(() => stateS.display, v => Display(stringCtrl, v), stringCtrl.value, duration)
                           .SetEase(ease)
                           .SetTarget(control)
                           .SetUpdate(UpdateType.Normal, true)
                           .SetId(VALUE)
                           .OnKill(() => Display(stringCtrl, stringCtrl.value))
                           .SetTarget(control);
                    return;
                }
                // Each half of the pair gets its own tween with the same id and target, so one
                // Kill stops both. Each tween writes only its own half, through DisplayA or
                // DisplayB.
                case ILiveControl<(float, float)> vectorCtrl:
                {
                    var stateR = GetState(vectorCtrl);
                    stateR.UpdateDisplay(reset);
                    DisplayA(vectorCtrl, stateR.display.Item1);
                    DisplayB(vectorCtrl, stateR.display.Item2);
                    DOTween.To(() => stateR.display.Item1, v => DisplayA(vectorCtrl, v), vectorCtrl.value.Item1, duration)
                           .SetEase(ease)
                           .SetTarget(control)
                           .SetUpdate(UpdateType.Normal, true)
                           .SetId(VALUE)
                           .OnKill(() => Display(vectorCtrl, vectorCtrl.value))
                           .SetTarget(control);
                    DOTween.To(() => stateR.display.Item2, v => DisplayB(vectorCtrl, v), vectorCtrl.value.Item2, duration)
                           .SetEase(ease)
                           .SetTarget(control)
                           .SetUpdate(UpdateType.Normal, true)
                           .SetId(VALUE)
                           .OnKill(() => Display(vectorCtrl, vectorCtrl.value))
                           .SetTarget(control);
                    return;
                }
            }
        }

        /// <summary>
        /// The control holds its state untyped. The cast throws if that state is not an
        /// ILiveControlState&lt;T&gt;.
        /// </summary>
        private ILiveControlState<T> GetState<T>(ILiveControl<T> control) => (ILiveControlState<T>)control.state;

        private void Display<T>(ILiveControl<T> control, T value)
        {
            GetState(control).display = value;
            control.display = value;
        }

        private void DisplayA(ILiveControl<(float, float)> control, float value)
        {
            // Reads the other half back from the stored state, so the two tweens running together
            // don't overwrite each other's progress.
            GetState(control).display = (value, GetState(control).display.Item2);
            control.display = GetState(control).display;
        }

        private void DisplayB(ILiveControl<(float, float)> control, float value)
        {
            GetState(control).display = (GetState(control).display.Item1, value);
            control.display = GetState(control).display;
        }
    }
}
