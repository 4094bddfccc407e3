/*
 * Writes status text, either plain or built from a format string and arguments.
 */
namespace VideoOS.Failover.Service
{
    internal interface IStatusMessage
    {
        void Log(string message);

        void Log(string messageFormat, params object[] args);
    }
}
