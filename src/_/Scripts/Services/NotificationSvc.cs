using System;
using System.Collections.Generic;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.UI;

namespace ValdaNo.Services
{
    // Shows notifications one at a time on the notification panel, in the order they came.
    public class NotificationSvc : MonoBehaviour
    {
        public static NotificationSvc I { get; private set; }

        public NotificationPanel panel;

        readonly Queue<Notification> queue = new();
        Notification current;

        void Awake() => I = this;

        public void Show(string message) => Enqueue(new Notification { message = message });

        public void Show(string messageKey, ILocalizationScope messageScope, string iconKey, IIconsScope iconScope, Action onClick = null) =>
            Enqueue(new Notification { message = LocSvc.I.Get(messageKey, messageScope), iconId = IconsSvc.I.BuildKey(iconKey, iconScope), onClick = onClick });

        public void DismissCurrent()
        {
            current = null;
            panel.guiPanel.Close();
            ShowNext();
        }

        public void Clear()
        {
            queue.Clear();
            current = null;
            panel.guiPanel.InstantClose();
        }

        void Enqueue(Notification notification)
        {
            queue.Enqueue(notification);
            if (current == null)
                ShowNext();
        }

        void ShowNext()
        {
            if (queue.Count == 0)
                return;
            current = queue.Dequeue();
            panel.Set(current.message, current.iconId, current.onClick);
            panel.guiPanel.Open();
        }
    }
}
