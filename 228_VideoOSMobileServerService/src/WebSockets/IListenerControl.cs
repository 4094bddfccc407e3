namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// The listener behind a long-lived connection (a web socket): stopped while a video push holds
    /// the connection, activated again after.
    /// </summary>
    public interface IListenerControl
    {
        void Stop();

        void Activate();
    }
}
