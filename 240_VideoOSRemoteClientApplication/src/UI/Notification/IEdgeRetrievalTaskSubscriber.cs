namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="SubscriberObject"/>.
    /// </summary>
    public interface IEdgeRetrievalTaskSubscriber
    {
    }
}
