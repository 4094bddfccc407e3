using System;

using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface INotificationsSync
    {
        /// <summary>
        /// Command for registering for notifications.
        /// </summary>
        /// <param name="notificationParams">Notification parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>RegisterForNotificationsResponse.</returns>
        RegisterForNotificationsResponse RegisterForNotifications(NotificationParams notificationParams, TimeSpan timeout);

        /// <summary>
        /// Command for sending notification.
        /// </summary>
        /// <param name="notificationParams">Notification parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>SendNotificationResponse.</returns>
        SendNotificationResponse SendNotification(NotificationParams notificationParams, TimeSpan timeout);

        /// <summary>
        /// Command for sending heartbeat.
        /// </summary>
        /// <param name="content">Heartbeat content.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>SendHeartbeatResponse.</returns>
        SendHeartbeatResponse SendHeartbeat(HeartbeatContent content, TimeSpan timeout);
    }
}
