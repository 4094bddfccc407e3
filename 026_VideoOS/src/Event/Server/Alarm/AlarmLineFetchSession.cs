/*
 * Serves one client's paged view of alarm lines. The constructor fixes the filter and the users.
 * Update receives pushed alarm changes, drops those the users may not read, and queues the rest by
 * id. GetLines hands the queued changes out as deleted, inserted and updated lines, and reloads
 * from the database when the requested count grows or the session cache cannot apply the queued
 * changes. One lock guards the queue and the last requested count, since Update and GetLines may
 * run on different threads. The constructor and Close raise and lower the same performance
 * counter, so each session should be closed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Security;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.AccessControl;

namespace VideoOS.Event.Server.Alarm
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AlarmLineFetchSession : LineFetchSession
    {
        /// <summary>
        /// Guards _updateData and _maxCount, which Update writes and GetLines reads and clears.
        /// </summary>
        private readonly object _updateReturnDataLock = new object();

        private AlarmFilter _oriFilter;
        private UserId[] _userIds;
        /// <summary>
        /// Count asked for by the previous GetLines call; it starts at 0, so the first call with
        /// any positive count reads from the database.
        /// </summary>
        private int _maxCount;
        /// <summary>
        /// Pending changes keyed by alarm line id; a newer change to the same line replaces the
        /// older one, so only its latest state is delivered.
        /// </summary>
        private Dictionary<Guid, FetchCacheData<AlarmLine>> _updateData = new Dictionary<Guid, FetchCacheData<AlarmLine>>();
        private AlarmLineFetchSessionCache _cache;
        private PermissionManager _permissionManager;

        public AlarmLineFetchSession(AlarmFilter filter, UserId[] userIds, PermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
            _oriFilter = filter;
            _userIds = userIds;
            _cache = new AlarmLineFetchSessionCache(_oriFilter);
            PerformanceCounters.AlarmSessions.Increment();
        }

        public override bool IsRunning { get { return true; } }

        public override void Start()
        {
        }

        public override FetchUpdateData GetLines(int maxCount)
        {
            AlarmUpdateData currentData = null;
            lock (_updateReturnDataLock)
            {
                var updateData = new FetchSessionUpdateData<AlarmLine>();
                // Example: previous count 50, now 100 → more lines are needed than the cache
                // holds, so the full set is reloaded. Same count 50 with nothing queued → neither
                // branch runs and an empty result is returned. Count 20 → the cache trims its
                // lines and applies the queued changes.
                if (maxCount > _maxCount)
                {
                    updateData = GetDataFromDb(maxCount);
                }
                else if (_updateData.Values.Count > 0 || maxCount < _maxCount)
                {
                    // A false return means the cache could not produce the result from the queued
                    // changes, so the database is read instead.
                    if (!_cache.Update(_updateData.Values, maxCount, updateData))
                    {
                        updateData = GetDataFromDb(maxCount);
                    }
                }

                _maxCount = maxCount;

                currentData = new AlarmUpdateData(updateData.Deleted.ToArray(), updateData.Inserted.Values.ToArray(), updateData.Updated.Values.ToArray());
                // The queued changes are now part of the returned data. Clearing them inside the
                // lock keeps an Update that arrives in between from being lost or sent twice.
                _updateData.Clear();
            }
            return new AlarmFetchUpdateData(currentData);
        }

        public override void Update(object values)
        {
            var alarmLines = values as System.Collections.ObjectModel.Collection<UpdatedAlarmLine>;
            // Any Error result from a permission check discards the whole batch; other non-Ok
            // results only skip that one line.
            bool hasAuthorizationErrors = false;
            System.Collections.ObjectModel.Collection<FetchCacheData<AlarmLine>> alarmCacheData = new System.Collections.ObjectModel.Collection<FetchCacheData<AlarmLine>>();
            foreach (var updatedAlarmLine in alarmLines)
            {
                if (updatedAlarmLine.AlarmLine != null)
                {
                    var fqid = TypeConverter.GetFQID(updatedAlarmLine.AlarmLine.SourceId);
                    if (fqid != null)
                    {
                        AuthorizationType permission = _permissionManager.CheckReadPermission(_userIds, fqid.Kind, fqid.ObjectId.ToString());
                        if (permission == AuthorizationType.Ok)
                        {
                            AuthorizationType alarmPermission = AuthorizationType.Ok;
                            //Security on alarms and events is based on administating rights.
                            if (fqid.Kind == AccessControlKind.AccessControlServerKind || fqid.Kind == AccessControlKind.AccessControlUnitKind || fqid.Kind == AccessControlKind.AccessControlEventSourceKind)
                            {
                                // For access control sources, read permission on the source alone
                                // is not enough; the alarm's MessageId is checked for the same
                                // kind as well.
                                alarmPermission = _permissionManager.CheckReadPermission(_userIds, fqid.Kind, updatedAlarmLine.AlarmLine.MessageId.ToString());
                            }

                            if (alarmPermission == AuthorizationType.Ok)
                            {
                                alarmCacheData.Add(new AlarmCacheData(updatedAlarmLine.AlarmLine, updatedAlarmLine.Deleted));
                            }
                            else if (alarmPermission == AuthorizationType.Error)
                            {
                                hasAuthorizationErrors = true;
                            }
                        }
                        else if (permission == AuthorizationType.Error)
                        {
                            hasAuthorizationErrors = true;
                        }
                    }
                }
            }

            if (!hasAuthorizationErrors)
            {
                lock (_updateReturnDataLock)
                {
                    // Sorting by Time means that, when one batch holds several changes to the same
                    // line, the latest is stored last and wins.
                    foreach (var l in alarmCacheData.OrderBy(t => t.Time))
                    {
                        if (_updateData.ContainsKey(l.Id))
                            _updateData[l.Id] = l;
                        else
                            _updateData.Add(l.Id, l);
                    }
                }
            }
        }

        private FetchSessionUpdateData<AlarmLine> GetDataFromDb(int maxCount)
        {
            // Flattens the SIDs and roles of every user so that the database read applies all of
            // them together.
            var uids = _userIds.ToList().SelectMany(x => x.AllSids).ToArray();
            var roles = _userIds.ToList().SelectMany(x => x.Roles).ToArray();
            var alarmLines = AlarmLineHandler.Read(_oriFilter, uids, roles, maxCount, 0);
            var cache = new System.Collections.ObjectModel.Collection<FetchCacheData<AlarmLine>>();
            foreach (var line in alarmLines)
            {
                cache.Add(new AlarmCacheData(line, false));
            }

            var data = new FetchSessionUpdateData<AlarmLine>();
            // Replace gives the fresh lines to the session cache and fills data, which GetLines
            // then splits into deleted, inserted and updated lines.
            _cache.Replace(cache, data);
            return data;
        }

        public override void Close()
        {
            // Balances the increment made in the constructor.
            PerformanceCounters.AlarmSessions.Decrement();
        }
    }
}
