/*
 * Enums for an access decision and the audit log type.
 */
namespace VideoOS.EventServer.Utils.AuditLog
{
    public enum AccessGranted
    {
        Granted, Denied
    }

    public enum ServerLogType
    {
        Audit
    }
}
