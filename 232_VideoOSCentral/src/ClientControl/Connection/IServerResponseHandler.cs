using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Connection
{
    /// <summary>
    /// A handler's ResponseReceived, as it is passed on to the UI thread.
    /// </summary>
    public delegate void DelegateResponseReceived(ServerRequest serverRequest, ServerResponse response);

    /// <summary>
    /// Receives the server's response to a request that the server command thread executed for it.
    /// </summary>
    public interface IServerResponseHandler
    {
        void ResponseReceived(ServerRequest serverRequest, ServerResponse response);
    }
}
