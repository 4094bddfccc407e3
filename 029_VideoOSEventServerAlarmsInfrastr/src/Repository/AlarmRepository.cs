/*
 * Serves alarm reads straight from SQL Server through stored procedures, and passes every write
 * (add, update, bulk state change, auto-close) as an action item to an alarm cache instead of
 * running SQL here. Public read and update methods first check permissions through
 * IAlarmAuthorization unless the caller is flagged as VMS admin or service user, bump performance
 * counters, and then call one of the private readers. The constructor subscribes to item deletion
 * so alarms of a deleted source are removed from the database, and Close detaches that handler
 * again. The retention cleaner is optional state injected later through SetCleaner, and the
 * deletion handler only flags it when present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.ActionItem;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.Services;
using VideoOS.EventServer.Alarms.Infrastructure.Repository.AlarmSearchCriteriaConditionFactories;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Cache;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Database;

using HeaderHandler = VideoOS.EventServer.Alarms.Infrastructure.Repository.HeaderHandler;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// Permission checks in the update and read methods depend entirely on the isVmsAdmin and
    /// isServiceUser flags the caller passes in; when either is true, the check is skipped.
    /// </summary>
    public sealed class AlarmRepository : IAlarmRepository
    {
        private readonly ILogger _logger;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IFilterConverter _filterConverter;
        private readonly IPerformanceCounter _alarmRequestsPerformanceCounter;
        private readonly IPerformanceCounter _alarmUpdatesPerformanceCounter;
        /// <summary>
        /// Write methods only wrap their arguments and the collaborators they need in an action
        /// item and add it here; this class does not show when or how the item is executed.
        /// </summary>
        private readonly Cache<IAlarmActionItem> _alarmCache;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly IAlarmAuditLogger _alarmAuditLogger;
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;
        private readonly AlarmUpdateHandler _alarmUpdateHandler;
        private readonly AlarmAutoCloseHandler _alarmAutoCloseHandler;
        private readonly AlarmCreateHandler _alarmCreateHandler;
        private readonly IItemRepository _itemRepository;
        private readonly AlarmSearchCriteriaConditionFactory _searchCriteriaConditionFactory;
        /// <summary>
        /// Not readonly and may still be null when the deletion handler runs, because it is
        /// assigned only by SetCleaner after construction.
        /// </summary>
        private AlarmRetentionCleaner _alarmRetentionCleaner;

        public AlarmRepository(ILogger logger, IAlarmAuthorization alarmAuthorization,
            IFilterConverter filterConverter, IPerformanceCounter alarmRequestsPerformanceCounter,
            IPerformanceCounter alarmUpdatesPerformanceCounter, Cache<IAlarmActionItem> alarmCache,
            IAlarmStatisticsRepository alarmStatisticsRepository,
            IAlarmSettingsRepository alarmSettingsRepository, AlarmLineFetchUpdateController alarmUpdateController,
            IAlarmAuditLogger alarmAuditLogger, IAlarmChangeNotifier alarmChangeNotifier, IItemRepository itemRepository)
        {
            _logger = logger;
            _alarmAuthorization = alarmAuthorization;
            _filterConverter = filterConverter;
            _alarmRequestsPerformanceCounter = alarmRequestsPerformanceCounter;
            _alarmUpdatesPerformanceCounter = alarmUpdatesPerformanceCounter;
            _alarmCache = alarmCache;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmUpdateController = alarmUpdateController;
            _alarmAuditLogger = alarmAuditLogger;
            _alarmChangeNotifier = alarmChangeNotifier;
            // These handlers are built once and shared by every action item this instance creates.
            _alarmUpdateHandler = new AlarmUpdateHandler(_alarmSettingsRepository, _logger);
            _alarmAutoCloseHandler = new AlarmAutoCloseHandler(_logger);
            _alarmCreateHandler = new AlarmCreateHandler(_logger);
            _searchCriteriaConditionFactory = new AlarmSearchCriteriaConditionFactory();
            _itemRepository = itemRepository;

            // The subscription keeps this instance referenced by the item repository until Close
            // removes the handler.
            _itemRepository.BaseItemDeletedEvent += _itemRepository_BaseItemDeletedEvent;
        }

        /// <summary>
        /// Used for cleanup and limit after deletion.
        /// </summary>
        public void SetCleaner(AlarmRetentionCleaner alarmRetentionCleaner)
        {
            _alarmRetentionCleaner = alarmRetentionCleaner;
        }

        public void Close()
        {
            // Removing a delegate that is not subscribed does nothing, so calling Close more than
            // once is harmless.
            if (_itemRepository != null)
                _itemRepository.BaseItemDeletedEvent -= _itemRepository_BaseItemDeletedEvent;
        }

        /// <summary>
        /// Deletes the alarms belonging to the deleted item and triggers a retention clean.
        /// </summary>
        private void _itemRepository_BaseItemDeletedEvent(object sender, BaseItemDeletedEventArgs e)
        {
            // The outer catch keeps any failure, such as an unreachable database, from escaping
            // into whoever raised the deletion event.
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // A SqlException is caught inside the delegate, so it is only logged and is
                    // not rethrown to ExecuteRetryable; execution then continues to the cleaner
                    // flag.
                    try
                    {
                        using (var cmd = connection.CreateCommand("[Central].[DeleteAlarmsForSource]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandTimeout = 180;

                            // The deleted item's id is passed as a 40-character NVarChar, the same
                            // way alarm ids are sent in ReadAsync(Guid).
                            var sqlParams = new[]
                            {
                                new DatabaseParameter("@sourceId", SqlDbType.NVarChar, 40) { Value = e.ItemId }
                            };

                            cmd.AddParameters(sqlParams);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (SqlException ex)
                    {
                        Log.Error("AlarmRepository", $"Unable to delete alarms related to a deleted object: {ex.Message}");
                    }


                });

                // The clean is requested even when the delete procedure failed and was only
                // logged, since the inner catch does not rethrow.
                if (_alarmRetentionCleaner != null)
                    _alarmRetentionCleaner.TriggerClean = true;
            }
            catch (Exception ex)
            {
                Log.Error("AlarmRepository._itemRepository_BaseItemDeletedEvent", ex.ToString());
            }
        }

        public async Task<AlarmLine[]> GetAlarmsAsync(int from, int maxCount, AlarmFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // Ordinary users need general read permission; admins and service users bypass it.
            if (!(isVmsAdmin || isServiceUser))
                _alarmAuthorization.ThrowIfCannotRead(users);
            _alarmRequestsPerformanceCounter.Increment();

            // Privileged callers pass a null id, which ReadAsync replaces with a placeholder; an
            // ordinary user without a VMS user also yields null, and ReadAsync then throws
            // ArgumentException outside its try block, so it is not turned into a fault.
            var userId = isVmsAdmin || isServiceUser ? null : UserIdUtilities.FindVMSUserId(users)?.Sid;
            // The sids are collected lazily and only enumerated when ReadAsync converts them to
            // XML.
            var acUserSids = UserIdUtilities.FindACUsers(users).SelectMany(x => x.AllSids);
            return await ReadAsync(filter, userId, acUserSids, maxCount, from, isVmsAdmin, isServiceUser);
        }

        public void UpdateAlarm(Guid id, KeyValuePair<string, string>[] updates, string author, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // Ordinary callers need trigger permission, the alarm must exist, and they must be
            // able to read it under its rule list; GetResult blocks the calling thread on the
            // database read.
            if (!(isVmsAdmin || isServiceUser))
            {
                _alarmAuthorization.ThrowIfCannotTrigger(users);
                var alarm = ReadAsync(id).GetAwaiter().GetResult();
                // ReadAsync(Guid) returns null for Guid.Empty, for a missing alarm and for any
                // non-serialization failure, so all three surface here as EntityNotFoundFault.
                if (alarm == null)
                    throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.EntityNotFoundFault);
                _alarmAuthorization.ThrowIfCannotRead(users, alarm.RuleList);
            }
            // This overload counts both a request and an update; the other update methods count
            // only updates.
            _alarmRequestsPerformanceCounter.Increment();
            _alarmUpdatesPerformanceCounter.Increment();
            _alarmCache.Add(new UpdateAlarmActionItem(id, updates, author, users, _alarmStatisticsRepository, _alarmSettingsRepository, _alarmUpdateController, _alarmAuditLogger, _alarmChangeNotifier, _alarmUpdateHandler));
        }

        public void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo, string author, Action<int> auditLogFunc, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!(isVmsAdmin || isServiceUser))
                _alarmAuthorization.ThrowIfCannotWrite(users);
            // If the settings repository does not know the state number, stateName stays null and
            // the item receives the number with a null name.
            string stateName = null;
            var alarmState = _alarmSettingsRepository.LookupState(state);
            if (alarmState != null)
                stateName = alarmState.Name;
            _alarmUpdatesPerformanceCounter.Increment();
            _alarmCache.Add(new UpdateAlarmActionItemOld(id, text, state, stateName, priority, time, assignedTo, author, _alarmStatisticsRepository, auditLogFunc, _alarmUpdateController, _alarmUpdateHandler, _alarmChangeNotifier));
        }

        public void UpdateMultipleAlarmsState(Guid[] objectIds, int oldState, int newState, string closeReason, DateTime time, string assignedTo, string author, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!(isVmsAdmin || isServiceUser))
                _alarmAuthorization.ThrowIfCannotWrite(users);

            // The counter grows by the number of ids before anything is queued, for example 5 ids
            // add 5; an empty array adds 0 and queues nothing, and a null array throws before any
            // item is added.
            _alarmUpdatesPerformanceCounter.IncrementBy(objectIds.Length);
            foreach (var objectId in objectIds)
            {
                // One independent item per alarm id, each carrying the same old and new state,
                // reason, time and assignee.
                _alarmCache.Add(new UpdateMultipleAlarmActionItem(objectId, oldState, newState, closeReason, time, assignedTo, author, users, _alarmSettingsRepository, _alarmStatisticsRepository, _alarmUpdateController, _alarmUpdateHandler, _alarmAuditLogger, _alarmChangeNotifier));
            }
        }

        public void AutoCloseAlarm(Guid sourceId, Guid alarmDefinitionId, Guid openingMsgId, string reason)
        {
            // Unlike the user-facing updates, no permission check or counter is applied here.
            _alarmCache.Add(new AutoCloseAlarmActionItem(sourceId, alarmDefinitionId, openingMsgId, reason, _alarmStatisticsRepository, _alarmUpdateController, _alarmAutoCloseHandler, _alarmChangeNotifier, _logger));
        }

        public void Add(Alarm alarm, BaseEvent baseEvent)
        {
            // Adding an alarm also skips permission checks and counters; creation work is left to
            // the item and the create handler.
            _alarmCache.Add(new AddAlarmActionItem(alarm, baseEvent, _alarmCreateHandler, _alarmStatisticsRepository, _alarmUpdateController));
        }

        public async Task<Alarm> GetAlarmByIdAsync(Guid id, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // The request is counted even when the alarm turns out not to exist.
            _alarmRequestsPerformanceCounter.Increment();

            var alarm = await ReadAsync(id);
            // A missing alarm returns null before any permission check, so ordinary users get null
            // rather than an authorization fault for unknown ids.
            if (alarm == null)
                return null;
            if (!(isVmsAdmin || isServiceUser))
                _alarmAuthorization.ThrowIfCannotRead(users, alarm);
            return alarm;
        }

        public AlarmLine[] GetAlarmsWithRelatedHardware(int from, int maxCount, AlarmSearchCriteria[] filter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!(isVmsAdmin || isServiceUser))
                _alarmAuthorization.ThrowIfCannotRead(users);

            // Unlike GetAlarmsAsync, sids are taken from all users, not only AC users, and no VMS
            // user id is sent; a null users array makes SelectMany throw ArgumentNullException.
            var acUserSids = users.SelectMany(x => x.AllSids);

            return ReadWithRelatedHardware(filter, acUserSids.ToArray(), from, maxCount, isVmsAdmin, isServiceUser);
        }

        public EventHeader GetHeader(Guid id, IUser[] users)
        {
            // This check runs for every caller; there is no admin or service-user bypass here.
            _alarmAuthorization.ThrowIfCannotRead(users);
            // HeaderHandler is the alias declared at the top of the file.
            return HeaderHandler.Read(id);
        }

        private AlarmLine[] ReadWithRelatedHardware(AlarmSearchCriteria[] filter, string[] sids, int from, int count, bool isVmsAdmin, bool isServiceUser)
        {
            if (filter == null)
            {
                // The argument checks run before the try block, so these exceptions reach the
                // caller unchanged instead of becoming a database fault.
                throw new ArgumentNullException("filter");
            }
            if (sids == null)
            {
                throw new ArgumentNullException("sids");
            }

            var searchCriteriaLine = GetSearchCriteriaLine(filter);
            // The service-user bit is widened to include admins, so an admin sends 1 for both
            // @isVmsAdmin and @isServiceUser.
            isServiceUser = isServiceUser || isVmsAdmin;

            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    var alarmLines = new List<AlarmLine>();
                    using (var cmd = connection.CreateCommand("[Central].[GetAlarmsByFilterWithRelatedHardware]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;
                        // The ordering is fixed to newest first, and count and from go out as
                        // invariant-culture strings, for example 50 becomes "50".
                        var sqlParams = new[]
                        {
                            new DatabaseParameter("@filter", SqlDbType.NVarChar, -1) { Value = searchCriteriaLine },
                            new DatabaseParameter("@sids", SqlDbType.Xml) { Value = ToXmlConverters.SidsToXml(sids) },
                            new DatabaseParameter("@order", SqlDbType.VarChar, -1) { Value = "ORDER BY [Timestamp]  DESC" },
                            new DatabaseParameter("@count",SqlDbType.VarChar, 110) { Value = count.ToString(CultureInfo.InvariantCulture) },
                            new DatabaseParameter("@from",SqlDbType.VarChar, 110) { Value = from.ToString(CultureInfo.InvariantCulture) },
                            new DatabaseParameter("@isVmsAdmin",SqlDbType.Bit) { Value = isVmsAdmin ? 1 : 0 },
                            new DatabaseParameter("@isServiceUser",SqlDbType.Bit) { Value = isServiceUser ? 1 : 0 },
                        };
                        cmd.AddParameters(sqlParams);
                        using (var reader = cmd.ExecuteReader())
                            while (reader.Read())
                                alarmLines.Add(AlarmHandlerHelper.ReadAlarmLineWithRelatedHardware(reader));
                    }
                    // Rows that AlarmLineComparer treats as equal are collapsed; Distinct keeps
                    // the first of each in the order the reader returned them.
                    return alarmLines.Distinct(new AlarmLineComparer()).ToArray();
                });
            }
            catch (Exception ex)
            {
                _logger.LogError($"Reading alarm line from database failed: {ex.Message}");
                throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DatabaseErrorFault);
            }
        }

        private string GetSearchCriteriaLine(AlarmSearchCriteria[] filter)
        {
            var conditionList = new List<string>();

            // A criterion is skipped when any of its values is null or prints as an empty string;
            // a criterion with no values passes, because All is true for an empty sequence.
            foreach (var searchCriteria in filter.Where(f => f.Values.All(v => v != null && !string.IsNullOrEmpty(v.ToString()))))
            {
                var condition = _searchCriteriaConditionFactory.GetCondition(searchCriteria); 
                conditionList.Add(condition);
            }
            // Empty conditions are dropped before joining, so criteria giving "A", "" and "B"
            // produce "A AND B", and no usable criteria produce an empty string.
            return string.Join(" AND ", conditionList.Where(x => !string.IsNullOrEmpty(x)));
        }

        private async Task<AlarmLine[]> ReadAsync(AlarmFilter filter, string vmsUserId, IEnumerable<string> acUserSids, int count, int from, bool isVmsAdmin, bool isServiceUser)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            // Same widening as the related-hardware read, so an admin is also sent as a service
            // user.
            isServiceUser = isServiceUser || isVmsAdmin;
            // Because the flag was widened first, this only rejects callers with neither flag and
            // no VMS user id.
            if (!isVmsAdmin && !isServiceUser && string.IsNullOrWhiteSpace(vmsUserId))
            {
                throw new ArgumentException("AlarmRepository.ReadAsync Either VmsUser is filled or one of the isAdmin or IsServiceUSer must be filled");
            }
            // Privileged callers still need a value for @vmsSid, so this placeholder is sent.
            if (string.IsNullOrWhiteSpace(vmsUserId))
                vmsUserId = "NotUsed";

            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    var alarmLines = new List<AlarmLine>();
                    using (var cmd = await connection.CreateCommandAsync("[Central].[GetAlarmsByFilter]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;
                        // The filter conditions and orders are turned into procedure text by
                        // IFilterConverter; any exception it throws is caught below and reported
                        // as a database fault.
                        cmd.AddParameter("@filter", SqlDbType.NVarChar, -1, _filterConverter.ConvertFilter(filter.Conditions)); 
                        cmd.AddParameter("@vmsSid", SqlDbType.NVarChar, 128, vmsUserId);
                        cmd.AddParameter("@acUserSids", SqlDbType.Xml, ToXmlConverters.SidsToXml(acUserSids));
                        cmd.AddParameter("@order", SqlDbType.VarChar, -1, _filterConverter.ConvertOrder(filter.Orders));
                        cmd.AddParameter("@count", SqlDbType.VarChar, 110, count.ToString(CultureInfo.InvariantCulture));
                        cmd.AddParameter("@from", SqlDbType.VarChar, 110, from.ToString(CultureInfo.InvariantCulture));
                        cmd.AddParameter("@isVmsAdmin", SqlDbType.Bit, isVmsAdmin ? 1 : 0);
                        cmd.AddParameter("@isServiceUser", SqlDbType.Bit, isServiceUser ? 1 : 0);
                        // The filter is already known to be non-null here; null Conditions makes
                        // this false, and one Zone-targeted condition is enough to make it true.
                        cmd.AddParameter("@filterByZones", SqlDbType.Bit, filter?.Conditions?.Any(c => c.Target == Target.Zone) ?? false);
                        using (var reader = await cmd.ExecuteReaderAsync())
                            while (await reader.ReadAsync())
                                alarmLines.Add(AlarmHandlerHelper.ReadAlarmLine(reader));
                    }
                    // Unlike the related-hardware read, rows are returned as read, with no
                    // duplicate removal.
                    return alarmLines.ToArray();
                });
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including conversion errors, is logged with its
                // message and replaced by DatabaseErrorFault.
                _logger.LogError($"Reading alarm line from database failed. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DatabaseErrorFault);
            }
        }

        private async Task<Alarm> ReadAsync(Guid id)
        {
            if (id == Guid.Empty) 
                return null; //Return null to lead to a faultAlarmException down the road;

            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    using (var cmd = await connection.CreateCommandAsync("[Central].[GetAlarmByHeaderId]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        var sqlParams = new[]
                        {
                            new DatabaseParameter("@id", id.ToString(), 40) {SqlDbType = SqlDbType.NVarChar},
                            new DatabaseParameter
                            {
                                ParameterName = "@output",
                                SqlDbType = SqlDbType.Xml,
                                Size = -1,
                                Direction = ParameterDirection.Output
                            }
                        };
                        cmd.AddParameters(sqlParams);

                        // The output parameter is only populated once the reader is closed; it is
                        // read after the reader's using block has ended, and a null
                        // or DBNull value means no alarm exists for the id.
                        using (await cmd.ExecuteReaderAsync())
                        {
                        }
                        {
                            // sqlParams[1] is the output parameter; a null or DBNull value means
                            // there is no matching alarm.
                            if (sqlParams[1].Value == null || sqlParams[1].Value == DBNull.Value)
                                return null;

                            // The XML text is encoded to UTF-8 bytes and deserialized back into an
                            // Alarm with DataContractSerializer.
                            var alarmSerializer = new DataContractSerializer(typeof(Alarm));
                            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes((string)sqlParams[1].Value)))
                                return (Alarm)alarmSerializer.ReadObject(stream);
                        }
                    }
                });
            }
            catch (SerializationException ex)
            {
                // Only deserialization failures become a ReadFailedFault; they are caught before
                // the general handler below.
                _logger.LogError($"Failed to deserialize alarm from database. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.ReadFailedFault);
            }
            catch (Exception ex)
            {
                // Any other failure, including database errors, is logged as not found and returns
                // null, which callers cannot tell apart from a missing alarm.
                _logger.LogError($"Alarm with id = {id} not found. Exception: {ex.Message}");
                return null;
            }
        }
    }
}
