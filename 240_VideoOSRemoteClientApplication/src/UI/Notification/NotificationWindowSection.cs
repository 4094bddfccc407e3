namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// The section of the notification window that it opens on.
    /// </summary>
    public enum NotificationWindowSection
    {
        Status,
        Jobs,
        EvidenceLocks
    }
}
