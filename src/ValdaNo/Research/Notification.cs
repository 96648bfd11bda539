using System;

namespace ValdaNo.Research
{
    // A message waiting in NotificationSvc's queue.
    public class Notification
    {
        public string message;
        public string iconId;
        public Action onClick;
    }
}
