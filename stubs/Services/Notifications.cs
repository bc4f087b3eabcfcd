// Stand-in for the Android local-notifications plug-in: keeps the pending notifications in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Heart }

    public class NotificationParams
    {
        public int Id { get; set; }
        public TimeSpan Delay { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Ticker { get; set; }
        public bool Sound { get; set; }
        public bool Vibrate { get; set; }
        public bool Light { get; set; }
        public NotificationIcon SmallIcon { get; set; }
        public Color SmallIconColor { get; set; }
        public string LargeIcon { get; set; }
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> pending = new List<NotificationParams>();

        /// <summary>
        /// Only adds to the list; unlike the plug-in, which schedules an Android notification,
        /// nothing is shown.
        /// </summary>
        public static void SendCustom(NotificationParams notificationParams) => pending.Add(notificationParams);
        public static void CancelAll() => pending.Clear();
    }
}
