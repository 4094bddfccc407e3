using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Notification
    /// </summary>
    public interface ISyncNotifications
    {
        /// <summary>
        /// Register the Mobile Notification server with a Notification
        /// </summary>
        bool RegisterForNotifications(NotificationParams notificationParams, System.TimeSpan timeout);

        /// <summary>
        /// Send a mobile notification
        /// </summary>
        NotificationParamsHelper.NotificationResult SendNotification(NotificationParams notificationParams, System.TimeSpan timeout);

        /// <summary>
        /// Send a heartbeat to signal the Notification Gateway that it should be in contact with the mobile notification server
        /// </summary>
        HeartbeatResponse SendHeartbeat(HeartbeatContent content, System.TimeSpan timeout);
    }
}
