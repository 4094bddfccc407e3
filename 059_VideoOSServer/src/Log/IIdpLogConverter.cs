using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Server.Log
{
    /// <summary>
    /// Turns an identity provider's log record into a server log entry.
    /// </summary>
    internal interface IIdpLogConverter
    {
        LogEntry ConvertIdpLog(EventLogModel idpLog, string idpServerName);
    }
}
