/*
 * Keeps an in-memory cache of alarm counts per pair of device object id and rule id, with one
 * count per alarm state. Start fills the cache from the database and retries every three seconds
 * until it succeeds or Close clears the run flag. UpdateStatistics then moves counts between
 * states as alarms change. GetStatistics copies the cache under the read lock, drops the devices
 * and rules the caller may not see, and sums what remains into one list per state. A
 * ReaderWriterLockSlim guards the dictionary, and resolved FQIDs are memoized in a concurrent
 * dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using System.Data.Common;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    [SuppressMessage("Microsoft.Naming", "CA1711", Justification = "Changing the class name will change contract namespaces.")]
    public class AlarmStatisticsRepository : IDisposable, IAlarmStatisticsRepository
    {
        /// <summary>
        /// Keyed by (device object id, rule id). Every read and write goes through _lock.
        /// </summary>
        private readonly Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice> _statistics = new Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice>();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        /// <summary>
        /// Only non-null FQIDs are stored here, so ids that do not resolve are looked up again on
        /// each request.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, FQID> _idToFQID = new ConcurrentDictionary<Guid, FQID>();
        private readonly IPerformanceCounter _alarmRequestsPerSec;
        private readonly ILogger _logger;
        private readonly IPermissionManager _permissionManager;
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly IAlarmAuthorization _alarmAuthorization;
        /// <summary>
        /// Cleared by Close to end the retry loop in Start.
        /// </summary>
        bool _run = true;
        private bool _disposed;

        public AlarmStatisticsRepository(ILogger logger, IPermissionManager permissionManager, IAccessControlSecurityHandler accessControlSecurityHandler,
                                        IFullyQualifiedIdentifierProvider typeConverter, IAlarmAuthorization alarmAuthorization, IPerformanceCounter alarmRequestsPerSec)
        {
            _logger = logger;
            _permissionManager = permissionManager;
            _accessControlSecurityHandler = accessControlSecurityHandler;
            _typeConverter = typeConverter;
            _alarmAuthorization = alarmAuthorization;
            _alarmRequestsPerSec = alarmRequestsPerSec;
        }

        /// <summary>
        /// Returns per-state alarm totals across the devices the caller may read. Unlike the
        /// snapshot repository, the rights check runs before the counter increment, so a rejected
        /// call is not counted.
        /// </summary>
        public IEnumerable<Statistic> GetStatistics(IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            if (!isVmsAdmin && !isServiceUser) { _alarmAuthorization.ThrowIfCannotRead(users); }
            _alarmRequestsPerSec.Increment();
            return PruneStatistics(Statistics, users, isVmsAdmin, isServiceUser);
        }

        /// <summary>
        /// Only the lock needs releasing. Repeated calls do nothing once _disposed is set.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (_disposed) { return; }
            if (disposing) { _lock.Dispose(); }
            _disposed = true;
        }

        /// <summary>
        /// Builds a new dictionary under the read lock, so callers can iterate it after the lock is
        /// released while updates continue.
        /// </summary>
        public Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice> Statistics
        {
            get
            {
                _lock.EnterReadLock();
                try
                {
                    return _statistics.Values.ToDictionary(val => new Tuple<Guid, Guid>(val.DeviceId, val.RuleId));
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the first load succeeds and then returns. If Close stops the
        /// loop first, it throws a Shutdown fault instead.
        /// </summary>
        public void Start()
        {
            var shouldLog = true;
            while (_run)
            {
                try
                {
                    // The database query runs before the write lock is taken, so readers are only
                    // blocked while the cache is swapped, not during the query.
                    var statistics = ReadFromAlarmTable();
                    _lock.EnterWriteLock();
                    _statistics.Clear();
                    try
                    {
                        foreach (var current in statistics)
                        {
                            var key = new Tuple<Guid, Guid>(current.DeviceId, current.RuleId);
                            _statistics[key] = current;
                        }
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                    // Success ends startup; the loop exists only to retry failures.
                    return;
                }
                catch (AlarmServiceFaultException ase)
                {
                    if (shouldLog)
                    {
                        var message = ase.Message;
                        if (ase.InnerException != null)
                        {
                            message = message + Environment.NewLine + ase.InnerException;
                        }

                        _logger.LogError("Reading alarm statistics from database failed. The event server will not run until success. Retrying... Exception: " + message);
                    }
                    // Only the first failure is logged, so a long outage does not log every three
                    // seconds.
                    shouldLog = false;
                }
                // Close takes effect at the next loop test, which happens after this sleep.
                Thread.Sleep(3000);
            }
            // Reached only when Close has cleared _run before a load succeeded.
            throw new AlarmServiceFaultException("Alarm statistics cache, startup sequence aborted", AlarmFaultType.Shutdown);
        }

        public void Close()
        {
            _run = false;
        }

        /// <summary>
        /// Each update moves one alarm on the key (ObjectId, RuleId) from OldState to NewState. For
        /// example, with counts {1:5, 2:3}, an update from 1 to 2 gives {1:4, 2:4}. An update from
        /// 2 to 11 gives {1:4, 2:2, 11:1}. Counts that reach zero stay in the list.
        /// </summary>
        public void UpdateStatistics(IEnumerable<AlarmStatisticUpdate> alarmStatisticUpdates)
        {
            if (alarmStatisticUpdates == null)
            {
                return;
            }

            _lock.EnterWriteLock();
            try
            {
                foreach (var update in alarmStatisticUpdates)
                {
                    var key = new Tuple<Guid, Guid>(update.ObjectId, update.RuleId);
                    if (_statistics.TryGetValue(key, out StatisticsPerDevice value))
                    {
                        // The list is a new container, but its Statistic objects are the cached
                        // ones, so the increments and decrements below change the cache directly.
                        var statisticsList = value.Statistics.ToList();
                        var addNewState = false;
                        foreach (var statistic in statisticsList)
                        {
                            if (update.NewState == statistic.Number)
                            {
                                statistic.Value++;
                                addNewState = true;
                            }
                            if (update.OldState == statistic.Number)
                            {
                                statistic.Value--;
                            }
                        }
                        // The list is written back only when a state is added. A NewState of -1 is
                        // never added as a state.
                        if (!addNewState && update.NewState != -1)
                        {
                            statisticsList.Add(new Statistic(update.NewState, StatisticType.AlarmCount, 1));
                            value.Statistics = statisticsList;
                        }
                    }
                    else if (update.NewState != -1)
                    {
                        // A key not yet in the cache gets a new entry with a count of 1. OldState
                        // is ignored because there is nothing to decrement.
                        var statisticsList = new List<Statistic> { new Statistic(update.NewState, StatisticType.AlarmCount, 1) };
                        _statistics.Add(key, new StatisticsPerDevice(update.ObjectId, statisticsList, update.RuleId));
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Groups result rows by (ObjectId, RuleId), with one state and its count per row. A NULL
        /// State becomes -1, a NULL Count becomes 0, and a NULL RuleId becomes Guid.Empty. Rows
        /// without an ObjectId are dropped. Any exception becomes ReadFromDBFailed, which Start
        /// catches to retry.
        /// </summary>
        private Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice>.ValueCollection ReadFromAlarmTable()
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice> statistics = new Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice>();
                    using (var cmd = connection.CreateCommand("[Central].[GetAlarmStatisticsWithAlarmDefinitions]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // A timeout of 0 lets the query run without a time limit.
                        cmd.CommandTimeout = 0;
                        using (DatabaseDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Guid objectId = Guid.Empty;
                                int state = -1;
                                int count = 0;
                                Guid ruleId = Guid.Empty;

                                // Ids are stored as text and parsed here, so one malformed id
                                // throws and fails the whole load.
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId"))) { objectId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId"))); }
                                // State is read as a 16-bit value and widened to int.
                                if (!reader.IsDBNull(reader.GetOrdinal("State"))) { state = reader.GetInt16(reader.GetOrdinal("State")); }
                                if (!reader.IsDBNull(reader.GetOrdinal("Count"))) { count = reader.GetInt32(reader.GetOrdinal("Count")); }
                                if (!reader.IsDBNull(reader.GetOrdinal("RuleId"))) { ruleId = new Guid(reader.GetString(reader.GetOrdinal("RuleId"))); }

                                if (objectId != Guid.Empty)
                                {
                                    var key = new Tuple<Guid, Guid>(objectId, ruleId);
                                    if (statistics.TryGetValue(key, out StatisticsPerDevice stats))
                                    {
                                        // A new list with the row's state appended replaces the
                                        // entry's list; the old list is not modified.
                                        var statisticsList = new List<Statistic>(stats.Statistics) { new Statistic(state, StatisticType.AlarmCount, count) };
                                        stats.Statistics = statisticsList;
                                    }
                                    else
                                    {
                                        stats = new StatisticsPerDevice(objectId, new List<Statistic> { new Statistic(state, StatisticType.AlarmCount, count) }, ruleId);
                                    }
                                    // Assigning by key covers both a new entry and a replaced one.
                                    statistics[key] = stats;
                                }
                            }
                        }
                        return statistics.Values;
                    }
                });

            }
            catch (Exception e)
            {
                _logger.LogError("Reading alarm statistics from database failed. Exception: " + e.Message);
                throw new AlarmServiceFaultException("Reading alarm statistics failed", AlarmFaultType.ReadFromDBFailed);
            }
        }

        /// <summary>
        /// Merges the visible devices into one list per (type, state). For example, device A with
        /// {1:2, 4:1} and device B with {1:3} give {1:5, 4:1}. A non-admin, non-service caller with
        /// null users gets an empty list. Devices whose id does not resolve to an FQID are skipped
        /// for every caller, administrators included.
        /// </summary>
        private List<Statistic> PruneStatistics(Dictionary<Tuple<Guid, Guid>, StatisticsPerDevice> fullStatistics, IUser[] users, bool isAdmin, bool isServiceUser)
        {
            if (fullStatistics == null || !isAdmin && !isServiceUser && users == null) { return new List<Statistic>(); }

            users = users ?? Array.Empty<IUser>();
            // Stores the rule check result per rule, so each rule is checked at most once per call
            // even when many devices share it.
            var rawStatisticsPerDevice = new Dictionary<Guid, bool>();
            
            var rawStatistics = new List<Statistic>();
            foreach (var perDeviceStatistics in fullStatistics)
            {
                var fqid = LookupFQID(perDeviceStatistics.Key.Item1);
                if (fqid == null) { continue; } //Filter out alarms with no FQID
                if (!isAdmin && !isServiceUser)
                {
                    var ruleId = perDeviceStatistics.Value.RuleId;
                    // Entries with no rule id skip the rule check and go straight to the device
                    // checks.
                    if (ruleId != Guid.Empty)
                    {
                        if (rawStatisticsPerDevice.TryGetValue(ruleId, out bool hasPermission))
                        {
                            if (!hasPermission) { continue; }
                        }
                        else
                        {
                            var permission = _alarmAuthorization.CanReadAlarmDefinition(users, ruleId);
                            rawStatisticsPerDevice.Add(ruleId, permission);
                            if (!permission) { continue; }
                        }
                    }

                    // The caller also needs read permission on the device itself.
                    if (_permissionManager.CheckReadPermission(users, fqid.Kind, fqid.ObjectId.ToString()) != AuthorizationType.Allowed) { continue; }
                    // Access-control servers, units and event sources also need access-control
                    // read access. Units are further checked one by one against the caller's VMS
                    // user id.
                    if (fqid.Kind == AccessControlKind.AccessControlServerKind ||
                        fqid.Kind == AccessControlKind.AccessControlUnitKind ||
                        fqid.Kind == AccessControlKind.AccessControlEventSourceKind)
                    {
                        if (!_accessControlSecurityHandler.HasAccessControlReadAccess(users)) { continue; }
                        var vmsUser = UserIdUtilities.FindVMSUserId(users);
                        if (fqid.Kind == AccessControlKind.AccessControlUnitKind && !_accessControlSecurityHandler.CanReadUnit(fqid.ObjectId, vmsUser)) { continue; }
                    }
                }

                foreach (var stat in perDeviceStatistics.Value.Statistics)
                {
                    // Finds an existing total by a linear search on type and state number.
                    var rawStat = rawStatistics.FirstOrDefault(s => s.Type == stat.Type && s.Number == stat.Number);
                    if (rawStat != null)
                    {
                        rawStat.Value += stat.Value;
                    }
                    else
                    {
                        // A new Statistic is added so that summing never changes the cached
                        // counts.
                        rawStatistics.Add(new Statistic(stat.Number, stat.Type, stat.Value));
                    }
                }
            }

            return rawStatistics;
        }

        /// <summary>
        /// Resolves a device id to its FQID, consulting the memo first.
        /// </summary>
        private FQID LookupFQID(Guid id)
        {
            if (_idToFQID.TryGetValue(id, out FQID fqid))
            {
                return fqid;
            }

            fqid = _typeConverter.GetFQID(id);
            if (fqid != null)
            {
                // TryAdd lets concurrent callers both resolve the same id; the first one stored is
                // kept, and every caller returns its own result.
                _idToFQID.TryAdd(id, fqid);
            }
            return fqid;
        }
    }
}
