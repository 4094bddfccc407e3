using System;

using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface INotificationsAsync
    {
        /// <summary>
        /// Command for registering for notifications.
        /// </summary>
        /// <param name="notificationParams">Notification parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult RegisterForNotifications(NotificationParams notificationParams, 
            OnResponse<RegisterForNotificationsResponse> onSuccess = null,
            OnResponse<RegisterForNotificationsResponse> onFail = null);

        /// <summary>
        /// Command for sending notification.
        /// </summary>
        /// <param name="notificationParams">Notification parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult SendNotification(NotificationParams notificationParams, 
            OnResponse<SendNotificationResponse> onSuccess = null,
            OnResponse<SendNotificationResponse> onFail = null);

        /// <summary>
        /// Command for sending heartbeat.
        /// </summary>
        /// <param name="content">Heartbeat content.</param>
        /// <param name="onSuccess">Called when action is completed successfully.</param>
        /// <param name="onFail">Called when action is completed with some error.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult SendHeartbeat(HeartbeatContent content, 
            OnResponse<SendHeartbeatResponse> onSuccess = null,
            OnResponse<SendHeartbeatResponse> onFail = null);
    }
}
