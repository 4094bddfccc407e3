/*
 * Whether a recorder is running or shut down; Running, at 0, is the default.
 */
namespace VideoOS.Common.Integration.Command
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum RecorderShutdownState
    {
        Running,
        Shutdown
    }
}
