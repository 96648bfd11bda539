/*
 * A modal window with a localized title and a raw text label that runs the callback of whichever
 * button is pressed. Show stores both callbacks before stacking the window, and each command
 * closes the window before running its callback.
 */
using System;
using UnityEngine;

namespace ValdaNo.UI
{
    public class OkCancelWindow : MonoBehaviour
    {
        public GuiWindow guiWindow;

        [Space]
        public LocTextWidget title;
        public RawTextWidget label;

        private Action onOk;
        private Action onCancel;

        public void Show(string titleKey, string labelText, Action onOk, Action onCancel)
        {
            this.onOk = onOk;
            this.onCancel = onCancel;
            title.Set(titleKey);
            label.Set(labelText);
            guiWindow.StackModal();
        }

        public void OkCmd()
        {
            guiWindow.Destack();
            onOk?.Invoke();
        }

        public void CancelCmd()
        {
            guiWindow.Destack();
            onCancel?.Invoke();
        }
    }
}
