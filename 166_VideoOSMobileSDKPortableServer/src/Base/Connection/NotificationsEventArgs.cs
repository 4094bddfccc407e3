/*
 * Carries a batch of notification data to event handlers.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class NotificationsEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; the sequence is stored as given, not copied.
        /// </summary>
        public IEnumerable<NotificationData> NotificationData { get; private set; }
        public NotificationsEventArgs(IEnumerable<NotificationData> notificationData)
        {
            NotificationData = notificationData;
        }
    }
}
