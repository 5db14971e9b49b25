// Stand-in for the Android notifications plug-in (a device service, not rebuilt): the
// notifications scheduled on the device are kept in a list.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();
        static NotificationManager() { PlayerLoop.Unloaded += Scheduled.Clear; }

        public static void SendCustom(NotificationParams notification)
        {
            Scheduled.Add(notification);
            Debug.Log("Notification scheduled in " + notification.Delay + ": " + notification.Title);
        }

        public static void CancelAll() => Scheduled.Clear();
    }
}
