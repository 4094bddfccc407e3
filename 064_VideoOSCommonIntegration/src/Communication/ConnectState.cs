/*
 * Four connection states, and an interface exposing the current state with connect and disconnect
 * calls.
 */
namespace VideoOS.Common.Integration.Communication
{
    public enum ConnectState
    {
        Disconnected,

        Connected,

        Reconnecting,

        Connecting,
    }

    public interface IConnectionState
    {
        ConnectState State { get; }

        void Connect();

        void Disconnect();
    }
}
