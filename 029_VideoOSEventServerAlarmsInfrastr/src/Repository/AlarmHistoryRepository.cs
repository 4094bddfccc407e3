/*
 * Loads the update history of one alarm for a given caller, applying the caller's rights before
 * the query runs. GetDataAsync works out who is asking from the supplied users and flags and
 * rejects callers without read rights. It then runs the GetAlarmUpdate stored procedure through a
 * retrying connection manager and turns each row into an AlarmHistory. Both public methods go
 * through it; the paged one loads the full history and pages it in memory. Database failures are
 * logged and surfaced as a transport fault.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// Receives its counter, authorization service and logger through the constructor and keeps no
    /// other state between calls.
    /// </summary>
    public class AlarmHistoryRepository : IAlarmHistoryRepository
    {
        #region Private Fields
        /// <summary>
        /// Incremented once for every history request, paged or not, before any user or rights
        /// check runs.
        /// </summary>
        private readonly IPerformanceCounter _alarmRequestsPerSec;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly ILogger _logger;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for AlarmHistoryRepository.
        /// </summary>
        /// <param name="alarmRequestsPerSec"></param>
        /// <param name="alarmAuthorization"></param>
        /// <param name="logger"></param>
        public AlarmHistoryRepository(IPerformanceCounter alarmRequestsPerSec, IAlarmAuthorization alarmAuthorization, ILogger logger)
        {
            _alarmRequestsPerSec = alarmRequestsPerSec;
            _alarmAuthorization = alarmAuthorization;
            _logger = logger;
        }
        #endregion

        #region GetAllHistoryAsync
        /// <summary>
        /// Get a specific alarm history AllHistoryAsync
        /// </summary>
        /// <param name="alarmId"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">For client to client communication, this needs to be (re)set according to the current situation </param>
        /// <param name="isServiceUser"></param>
        public async Task<IEnumerable<AlarmHistory>> GetHistoryAsync(Guid alarmId, int page, int size, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // Paging is zero-based and happens after the whole history is loaded. Page 2 with size
            // 25 skips 50 entries and returns entries 51 to 75, and a page past the end gives an
            // empty sequence.
            return (await GetDataAsync(alarmId, users, isVmsAdmin, isServiceUser)).Skip(page * size).Take(size);
        }

        /// <summary>
        /// Get a specific alarm history AllHistoryAsync.
        /// </summary>
        /// <param name="alarmId"></param>
        /// <param name="users"></param>
        /// <param name="isVmsAdmin">For client to client communication, this needs to be (re)set according to the current situation </param>
        /// <param name="isServiceUser"></param>
        public async Task<IEnumerable<AlarmHistory>> GetAllHistoryAsync(Guid alarmId, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // Returns every history entry the stored procedure yields for this alarm and caller,
            // in the order the database returned them.
            return await GetDataAsync(alarmId, users, isVmsAdmin, isServiceUser);
        }
        #endregion

        #region Private methods
        private async Task<List<AlarmHistory>> GetDataAsync(Guid alarmId, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            _alarmRequestsPerSec.Increment();
            
            // Stays empty for admins and service users. For any other caller it must end up as a
            // non-blank SID, or the call is rejected.
            string vmsUserSid = string.Empty;
            if (!isVmsAdmin && !isServiceUser)
            {
                if (users == null)
                    throw new ArgumentNullException(nameof(users));

                // An ordinary caller is resolved to its VMS user. If that user is an
                // administrator, the call continues with admin rights for both the authorization
                // step and the database query.
                var vmsUser = UserIdUtilities.FindVMSUserId(users);
                if (vmsUser.IsAdministrator)
                {
                    isVmsAdmin = true;
                }

                // A null SID becomes an empty string, so the blank check below catches both null
                // and whitespace.
                vmsUserSid = vmsUser.Sid ?? "";

                if (string.IsNullOrWhiteSpace(vmsUserSid))
                {
                    throw new ArgumentException("AlarmHistoryRepository.GetDataAsync: Either VmsUserSid is filled or one of the isAdmin or IsServiceUSer must be filled");
                }
            }

            // SIDs of every access-control user among the supplied users are flattened into one
            // sequence, which is later sent to the procedure as XML.
            var acUserSids = UserIdUtilities.FindACUsers(users).SelectMany(x => x.AllSids);

            //Unauthorized users don't get access
            if (!isVmsAdmin && !isServiceUser)
                _alarmAuthorization.ThrowIfCannotRead(users);

            try
            {
                // The lambda may run more than once if the connection manager retries. It creates
                // its list afresh on each attempt, so no partial results from a failed attempt
                // carry over.
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(
                    async connection =>
                {
                    // An admin is also passed to the procedure as a service user. Because this is
                    // an OR, running the lambda again gives the same flags.
                    isServiceUser |= isVmsAdmin;
                    
                    List<AlarmHistory> alarmHistoryUpdates = new List<AlarmHistory>();
                    using (var cmd = await connection.CreateCommandAsync("[Central].[GetAlarmUpdate]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The alarm id is sent in its default 36-character text form, which fits
                        // the 40-character parameter.
                        cmd.AddParameter("@id", SqlDbType.NVarChar, 40, alarmId.ToString());
                        cmd.AddParameter("@vmsSid", SqlDbType.NVarChar, 128, vmsUserSid ?? "");
                        cmd.AddParameter("@acUserSids", SqlDbType.Xml, acUserSids.SidsToXml());
                        cmd.AddParameter("@isVmsAdmin", SqlDbType.Bit, isVmsAdmin);
                        cmd.AddParameter("@isServiceUser", SqlDbType.Bit, isServiceUser);

                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                string txt = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_Text")))
                                    txt = reader.GetString(reader.GetOrdinal("_Text"));

                                // The timestamp is relabeled as UTC without shifting its clock
                                // value, so a stored 08:00 stays 08:00.
                                var dt = reader.GetDateTime(reader.GetOrdinal("_Timestamp"));
                                dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);

                                // -1 marks a missing state in the result. A present value is
                                // widened from a signed 16-bit column, so it keeps its sign.
                                int state = -1;
                                if (!reader.IsDBNull(reader.GetOrdinal("_State")))
                                    state = reader.GetInt16(reader.GetOrdinal("_State"));

                                string stateName = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_StateName")))
                                    stateName = reader.GetString(reader.GetOrdinal("_StateName"));

                                string author = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_Author")))
                                    author = reader.GetString(reader.GetOrdinal("_Author"));

                                // Priority uses the same -1 value as state when the column is
                                // null.
                                int priority = -1;
                                if (!reader.IsDBNull(reader.GetOrdinal("_Priority")))
                                    priority = reader.GetInt16(reader.GetOrdinal("_Priority"));

                                string priorityName = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_PriorityName")))
                                    priorityName = reader.GetString(reader.GetOrdinal("_PriorityName"));

                                string assignedTo = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_AssignedTo")))
                                    assignedTo = reader.GetString(reader.GetOrdinal("_AssignedTo"));

                                string reasonCode = null;
                                if (!reader.IsDBNull(reader.GetOrdinal("_ReasonCode")))
                                    reasonCode = reader.GetString(reader.GetOrdinal("_ReasonCode"));

                                    
                                var am = new AlarmHistory
                                {
                                    Author = author,
                                    Priority = priority,
                                    State = state,
                                    Text = txt,
                                    Time = dt,
                                    StateName = stateName,
                                    PriorityName = priorityName,
                                    ReasonCode = reasonCode,
                                    AssignedTo = assignedTo
                                };

                                alarmHistoryUpdates.Add(am);
                            }
                        }
                    }

                    return alarmHistoryUpdates;
                });
            }
            catch (Exception e)
            {
                // Only the alarm id and exception message are logged. The caller receives a new
                // AlarmServiceFaultException of type Transport, so the original exception type is
                // not passed on.
                _logger.LogError($"Failed to read alarm update in database id = {alarmId}. Exception: {e.Message}");
                throw new AlarmServiceFaultException("Reading alarm update failed", AlarmFaultType.Transport);
            }
        }
        #endregion
    }
}
