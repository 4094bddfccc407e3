/*
 * Declares asynchronous notification calls: registering for notifications and sending them, both
 * driven by NotificationParams, and sending a heartbeat that carries HeartbeatContent. Each
 * returns an IAsyncResult, and the OnResponse callback is optional.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// IAsyncNotifications includes notifications available for user
    /// </summary>
    public interface IAsyncNotifications
    {
        IAsyncResult RegisterForNotifications(NotificationParams notificationParams, OnResponse onResponse = null);
        IAsyncResult SendNotification(NotificationParams notificationParams, OnResponse onResponse = null);
        IAsyncResult SendHeartbeat(HeartbeatContent content, OnResponse onResponse = null);
    }
}
