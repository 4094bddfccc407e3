namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// NotificationEventHandler, event called when requested notifications are recieved
    /// </summary>
    /// <param name="sender">Caller</param>
    /// <param name="notificationsEventArgs">Arguments for event</param>
    public delegate void NotificationEventHandler(object sender, NotificationsEventArgs notificationsEventArgs);
}
