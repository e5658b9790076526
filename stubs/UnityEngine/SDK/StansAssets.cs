// Stand-in for Stan's Assets' native notifications (SA.Android.App, SA.Android.Manifest, SA.iOS.UserNotifications).
// Nothing is shown: scheduled requests are kept in AN_NotificationManager.Scheduled so they can be read back.
using System;
using System.Collections.Generic;

namespace SA.Android.App
{
    public class AN_NotificationCompat
    {
        public class Builder
        {
            public string ContentTitle { get; private set; }
            public string ContentText { get; private set; }
            public string SmallIcon { get; private set; }
            public void SetContentTitle(string title) { ContentTitle = title; }
            public void SetContentText(string text) { ContentText = text; }
            public void SetSmallIcon(string iconName) { SmallIcon = iconName; }
        }
    }

    public class AN_AlarmNotificationTrigger
    {
        public TimeSpan Delay { get; private set; }
        public void SetDate(TimeSpan timeSpan) { Delay = timeSpan; }
    }

    public class AN_NotificationRequest
    {
        public AN_NotificationRequest(int identifier, AN_NotificationCompat.Builder content, AN_AlarmNotificationTrigger trigger)
        {
            Identifier = identifier;
            Content = content;
            Trigger = trigger;
        }

        public int Identifier { get; private set; }
        public AN_NotificationCompat.Builder Content { get; private set; }
        public AN_AlarmNotificationTrigger Trigger { get; private set; }
    }

    public static class AN_NotificationManager
    {
        static readonly List<AN_NotificationRequest> s_Scheduled = new List<AN_NotificationRequest>();

        // Stand-in only: the requests scheduled and not yet unscheduled or cancelled.
        public static IList<AN_NotificationRequest> Scheduled { get { lock (s_Scheduled) return s_Scheduled.ToArray(); } }

        public static void Schedule(AN_NotificationRequest request)
        {
            lock (s_Scheduled)
            {
                s_Scheduled.RemoveAll(r => r.Identifier == request.Identifier);
                s_Scheduled.Add(request);
            }
        }

        public static void Unschedule(int identifier) { lock (s_Scheduled) s_Scheduled.RemoveAll(r => r.Identifier == identifier); }

        // Nothing was ever shown, so cancelling a notification drops its request.
        public static void Cancel(int identifier) { Unschedule(identifier); }
        public static void CancelAll() { lock (s_Scheduled) s_Scheduled.Clear(); }

        internal static void Clear() { CancelAll(); }
    }
}

namespace SA.Android.Manifest
{
    // The manifest's permissions (imported by NotificationManager; nothing from here is used).
    public enum AMM_ManifestPermission { INTERNET, VIBRATE, WAKE_LOCK }
}

namespace SA.iOS.UserNotifications
{
    // iOS notifications (imported by NotificationManager; nothing from here is used).
    public static class ISN_UNUserNotificationCenter { }
}
