/*
 * Controls event server logging: deleting logs by a day count and toggling tracing.
 */
namespace VideoOS.EventServer.Common.Domain.Logging
{
    public interface IEventServerLog
    {
        void DeleteLog(int days);

        void SetTraceFlag(bool flag);
    }
}
