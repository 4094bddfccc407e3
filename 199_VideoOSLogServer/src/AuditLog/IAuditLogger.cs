using System;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.AuditLog
{
    /// <summary>
    /// Responsible for writing audit log messages.
    /// </summary>
    internal interface IAuditLogger
    {
        /// <summary>
        /// Logs a message that a read operation has been started
        /// </summary>
        /// <param name="type">What type of log was read.</param>
        /// <param name="fromTime">Start time for the query.</param>
        /// <param name="toTime">End time for the query.</param>
        /// <param name="user">User who initiated the query.</param>
        /// <param name="userLocation">Location/ip address/domain of user who initated the query.</param>
        Task ReadLogStarted(LogType type, DateTime fromTime, DateTime toTime, string user, string userLocation);
    }
}
