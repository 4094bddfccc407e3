namespace VideoOS.RemoteClient.Data.AuditLog
{
    /// <summary>
    /// A management server's audit log settings: the lowest log level that it records and the
    /// culture in which its log texts are written.
    /// </summary>
    public class AuditLogSettings
    {
        public string LogLevel { get; set; }

        public string Culture { get; set; }
    }
}
