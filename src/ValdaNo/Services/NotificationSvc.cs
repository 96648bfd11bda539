using System;
using System.Collections.Generic;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.UI;

namespace ValdaNo.Services
{
    // Shows notifications one at a time on the HUD's notification panel, in the order they came. A clickable one stays
    // until clicked; one without an action can't be clicked and goes after a few seconds.
    public class NotificationSvc : MonoBehaviour
    {
        /// <summary>
        /// Seconds a notification without an action stays shown.
        /// </summary>
        const float DURATION = 5f;

        public static NotificationSvc I { get; private set; }

        readonly Queue<Notification> queue = new();
        Notification current;
        float shownAt;

        void Awake() => I = this;

        /// <summary>
        /// No icon and no action, so it goes after DURATION.
        /// </summary>
        public void Show(string message) => queue.Enqueue(new Notification { message = message });

        public void Show(string messageKey, ILocalizationScope messageScope, string iconKey, IIconsScope iconScope, Action onClick = null) =>
            queue.Enqueue(new Notification { message = LocSvc.I.Get(messageKey, messageScope), iconId = IconsSvc.I.BuildKey(iconKey, iconScope), onClick = onClick });

        public void DismissCurrent()
        {
            current = null;
            InGameUiManager.I.HideNotification();
        }

        /// <summary>
        /// Drops the queued notifications as well as the one shown.
        /// </summary>
        public void Clear()
        {
            queue.Clear();
            DismissCurrent();
        }

        void Update()
        {
            // A clickable notification never times out here. It stays until DismissCurrent is
            // called.
            if (current != null && current.onClick == null && Time.time - shownAt >= DURATION)
                DismissCurrent();

            // The next one waits until the panel reports it is hidden, so it may show some frames
            // after a dismissal.
            if (current == null && queue.Count > 0 && InGameUiManager.I.IsNotificationHidden())
            {
                current = queue.Dequeue();
                shownAt = Time.time;
                InGameUiManager.I.ShowNotification(current.message, current.iconId, current.onClick);
            }
        }
    }
}
