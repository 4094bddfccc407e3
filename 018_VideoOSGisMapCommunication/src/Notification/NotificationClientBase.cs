/*
 * Ties AbstractClient's pooling and retry to the notification proxy and names the service, which
 * FinalUri turns into the path MapService/GisNotificationService/<mode>; Dispose defers to the
 * base.
 */
using System;
using VideoOS.GisMapCommunication.Notification.Client;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Notification
{
    public abstract class NotificationClientBase : AbstractClient<GisNotificationCommandClient, IGisNotificationCommand>, INotificationClient
    {
        protected NotificationClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        protected override string Name => "GisNotificationService";

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
