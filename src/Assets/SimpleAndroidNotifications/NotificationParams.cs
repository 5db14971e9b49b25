/*
 * Carries the settings for one scheduled Android notification as plain public fields, with no
 * validation here.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// A parameter object holding all the possibilities for setting up an Android notification.
    /// </summary>
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        /// <summary>
        /// Sound, vibration and light default to on; other fields start at their type defaults, for
        /// example a zero Delay.
        /// </summary>
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
    }
}
