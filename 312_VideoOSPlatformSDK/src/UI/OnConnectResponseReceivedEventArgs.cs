/*
 * Event data saying whether a connect response granted the connection.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class OnConnectResponseReceivedEventArgs : System.EventArgs
    {
        public bool ConnectionGranted { get; set; }
    }
}
