/*
 * Holds the option names that match the Option strings of XProtocol, as shared read-only string
 * fields that other code can compare against or send.
 */
namespace VideoOS.EventServer.Communication.Data
{
    /// <summary>
    /// Contains strings matching Option strings from XProtocol
    /// </summary>
    public static class ServerOptions
    { 
        public static readonly string Bookmark = "Bookmark";
        public static readonly string ClientProfile = "ClientProfile";
        public static readonly string MetadataDevices = "MetadataDevices";
        public static readonly string LogAuditUserAccessLogging = "LogAuditUserAccessLogging";
    }
}
