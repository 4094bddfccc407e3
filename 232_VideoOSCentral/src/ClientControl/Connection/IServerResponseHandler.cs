using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Connection
{
    /// <summary>
    /// Receives the server's response to a request that the server command thread executed for it.
    /// </summary>
    public interface IServerResponseHandler
    {
        void ResponseReceived(ServerRequest serverRequest, ServerResponse response);
    }
}
