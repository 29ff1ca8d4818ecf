namespace Assets.SimpleAndroidNotifications
{
    using System;
    using UnityEngine;
    
    /// <summary>
    /// Notification parameters container class.
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Id of notification. Required for cancelling a notification.
        /// </summary>
        public int Id;
        /// <summary>
        /// Period of time after which the notification should be shown.
        /// </summary>
        public TimeSpan Delay;
        /// <summary>
        /// Title of the notification.
        /// </summary>
        public string Title;
        /// <summary>
        /// Message of the notification.
        /// </summary>
        public string Message;
        /// <summary>
        /// Ticker of the notification. Notification Manager will display it in a status bar. If this argument is null, notification's message will be displayed.
        /// </summary>
        public string Ticker;
        /// <summary>
        /// See <see cref="NotificationIcon" /> enum.
        /// </summary>
        public NotificationIcon SmallIcon;
        /// <summary>
        /// Color of the small icon.
        /// </summary>
        public Color SmallIconColor;
        /// <summary>
        /// Path to the large icon (avatar) in your assets folder starting from 'assets' folder.
        /// </summary>
        public string LargeIcon;
        /// <summary>
        /// Defines should the lights on a device blink when a notification arives or not.
        /// </summary>
        public bool Light = true;
        /// <summary>
        /// Defines should a device vibrate when a notification arives or not.
        /// </summary>
        public bool Vibrate = true;
        /// <summary>
        /// Defines should a device should play a sound when a notification arives or not.
        /// </summary>
        public bool Sound = true;
    }
}
