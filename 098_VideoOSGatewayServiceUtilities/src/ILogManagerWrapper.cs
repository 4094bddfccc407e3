/*
 * Extends the server admin log contract with a message, details and severity write.
 */
using System.Diagnostics;
using VideoOS.Server.Admin;
namespace VideoOS.GatewayService.Utilities
{
    public interface ILogManagerWrapper : IServerAdminLog
    {
        void Write(string logMessage, string details, TraceEventType severity);
    }
}
