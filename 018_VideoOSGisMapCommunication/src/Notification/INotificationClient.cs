namespace VideoOS.GisMapCommunication.Notification
{
    /// <summary>
    /// Client of the GIS notification service, cached per server by <see cref="NotificationClientManager"/>.
    /// </summary>
    public interface INotificationClient : IClientBase
    {
    }
}
