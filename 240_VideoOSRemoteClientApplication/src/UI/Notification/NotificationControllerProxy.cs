using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// The notification controller that plug-ins resolve: it hands each notification to the pop-up
    /// list that registered itself as <see cref="Controller"/>, and drops it while none has.
    /// </summary>
    public class NotificationControllerProxy : INotificationController
    {
        public INotificationController Controller { get; set; }

        public void AddNotification(INotification notificationObject)
        {
            Controller?.AddNotification(notificationObject);
        }
    }
}
