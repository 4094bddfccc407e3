/*
 * Serves alarm message texts from the central database to callers, either as one page or as the
 * whole list. Both public methods go through one private reader. That reader counts each request
 * on a performance counter, checks read rights for non-administrators, then runs a stored
 * procedure and collects the non-null Message values. Paging happens in memory after the full list
 * has been read.
 */
namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using VideoOS.EventServer.Alarms.Domain.Authorization;
    using VideoOS.EventServer.Alarms.Domain.Repository;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Domain.Authorization;
    using VideoOS.EventServer.Common.Domain.Diagnostics;
    using VideoOS.EventServer.Common.Infrastructure.Repository;
    using VideoOS.Common.UserAuthentication;
    using VideoOS.Utilities.Database;

    public class AlarmMessageRepository : IAlarmMessageRepository
    {
        private readonly ILogger _logger;
        private readonly IPerformanceCounter _alarmRequestsPerSec;
        private readonly IAlarmAuthorization _alarmAuthorization;

        public AlarmMessageRepository(IPerformanceCounter alarmRequestsPerSec, IAlarmAuthorization alarmAuthorization, ILogger logger)
        {
            _logger = logger;
            _alarmRequestsPerSec = alarmRequestsPerSec;
            _alarmAuthorization = alarmAuthorization;
        }

        /// <summary>
        /// Pages are zero-based and cut in memory from the full result: page 2 with size 10 skips
        /// 20 messages and returns the next 10, or fewer near the end.
        /// </summary>
        public async Task<IEnumerable<string>> GetMessagesAsync(IUser[] users, int page, int size, bool isAdmin)
        {
            return (await GetDataAsync(users, isAdmin)).Skip(page * size).Take(size);
        }

        public async Task<IEnumerable<string>> GetAllMessagesAsync(IUser[] users)
        {
            // If any user in the array is an administrator, the read check is skipped; a null
            // array counts as non-admin.
            bool isAdmin = users != null && users.Any(u => u.IsAdministrator);
            return await GetDataAsync(users, isAdmin);
        }
        private async Task<List<string>> GetDataAsync(IUser[] users, bool isAdmin)
        {
            // The counter is bumped before the authorization check, so denied requests are counted
            // too.
            _alarmRequestsPerSec.Increment();

            // Check authorization
            if (!isAdmin)
            {
                // This runs outside the try block, so an authorization exception reaches the
                // caller as thrown rather than being turned into a fault.
                _alarmAuthorization.ThrowIfCannotRead(users);
            }

            // Fetch from database
            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async (connection) =>
                {
                    List<string> messages = new List<string>();

                    // Go through alarm messages...
                    using (DatabaseCommand cmd = await connection.CreateCommandAsync(@"[Central].[GetAlarmMessages]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (DatabaseDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows whose Message is a database NULL are skipped, so the list
                                // may hold fewer entries than there were rows.
                                if (!reader.IsDBNull(reader.GetOrdinal(@"Message")))
                                {
                                    string message = reader.GetString(reader.GetOrdinal(@"Message"));

                                    // Handle null messages
                                    if (message != null)
                                    {
                                        messages.Add(message);
                                    }
                                }
                            }
                        }
                    }

                    return messages;
                }
                );
            }
            catch (Exception e)
            {
                // Only the exception's message text is logged, and the thrown fault does not wrap
                // the original exception, so the details survive only in the log.
                _logger.LogError($"Reading alarm messages from database failed. Exception: {e.Message}");
                throw new AlarmServiceFaultException($@"Reading alarm messages failed", AlarmFaultType.GeneralFault);
            }
        }
    }
}
