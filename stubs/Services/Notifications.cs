// Stand-in for the Simple Android Notifications plug-in: it keeps the scheduled list, and
// CancelAll empties it. (NotificationCallback came with the game and stays in src/.)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Som }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        /// <summary>When it will show, set as it is scheduled.</summary>
        public DateTime At;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams p)
        {
            p.At = UnbiasedTime.Instance.Now() + p.Delay;
            scheduled.Add(p);
        }

        public static void CancelAll() { scheduled.Clear(); }
    }
}
