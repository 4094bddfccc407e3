/*
 * Serves one client's alarm list for a filter. Update receives pushed alarm-line changes, keeps
 * only those the users may read, and queues them by id in _updateData. GetLines later turns that
 * queue into deleted, inserted and updated sets, either incrementally through the cache or by
 * re-reading up to maxCount alarms from the repository. Both methods share _updateData and
 * _maxCount under _updateReturnDataLock. The constructor increments the performance counter and
 * Close decrements it, so each session must be closed exactly once for the count to balance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    [ComVisible(false)]
    public class AlarmLineFetchSession : LineFetchSession<AlarmFilter>
    {
        private AlarmFilter _filter;
        /// <summary>
        /// The VMS user found among the supplied users; it decides the administrator shortcut and
        /// the access-control unit check.
        /// </summary>
        private readonly IUser _vmsUser;
        private readonly IUser[] _users;
        private readonly object _updateReturnDataLock = new object();
        /// <summary>
        /// The maxCount served last; it starts at 0, so the first GetLines with a positive count
        /// always reads from the repository.
        /// </summary>
        private int _maxCount;
        private AlarmLineFetchSessionCache _cache;
        /// <summary>
        /// Pending pushed changes keyed by alarm id, where a later change to the same id replaces
        /// an earlier one; it is emptied by every GetLines call.
        /// </summary>
        private readonly Dictionary<Guid, FetchCacheData<AlarmLine>> _updateData = new Dictionary<Guid, FetchCacheData<AlarmLine>>();
        private IPermissionManager _permissionManager;
        private readonly IPerformanceCounter _alarmSessionPerformanceCounter;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;

        public AlarmLineFetchSession(IAlarmRepository alarmRepository, AlarmFilter filter, IUser[] userIds, IPermissionManager permissionManager, IPerformanceCounter alarmSessionPerformanceCounter, IFullyQualifiedIdentifierProvider typeConverter, IAlarmAuthorization alarmAuthorization, IAccessControlSecurityHandler accessControlSecurityHandler)
        {
            _permissionManager = permissionManager;
            _alarmSessionPerformanceCounter = alarmSessionPerformanceCounter;
            _typeConverter = typeConverter;
            _filter = filter;
            // Throws when no VMS user is present, so _vmsUser is never null after construction and
            // the counter below is not incremented for a rejected session.
            _vmsUser = UserIdUtilities.FindVMSUserId(userIds) ?? throw new ArgumentException("VMS user not found", nameof(userIds));
            _users = userIds;
            _cache = new AlarmLineFetchSessionCache(_filter);
            _alarmSessionPerformanceCounter.Increment();
            _alarmRepository = alarmRepository;
            _alarmAuthorization = alarmAuthorization;
            _accessControlSecurityHandler = accessControlSecurityHandler;
        }

        public override AlarmFilter Filter => _filter;

        public override bool IsRunning => true;

        public override void Start()
        {
        }

        /// <summary>
        /// Three cases: a larger maxCount than last time forces a repository read; pending changes
        /// or a smaller maxCount go through the cache, which falls back to the repository when its
        /// Update returns false; otherwise an empty update is returned. For example, calls with
        /// 100, then 100 with 3 queued changes, then 50 take the repository, cache and cache paths
        /// in turn.
        /// </summary>
        public override FetchUpdateData GetLines(int maxCount)
        {
            AlarmUpdateData updateData;
            lock (_updateReturnDataLock)
            {
                FetchSessionUpdateData<AlarmLine> newData = new FetchSessionUpdateData<AlarmLine>();
                if (maxCount > _maxCount)
                {
                    // The repository read is awaited synchronously while the lock is held, so
                    // concurrent Update calls wait until it finishes.
                    newData = GetDataFromDb(maxCount).GetAwaiter().GetResult();
                }
                else if (_updateData.Values.Count > 0 || maxCount < _maxCount)
                {
                    if (!_cache.Update(_updateData.Values, maxCount, newData))
                        newData = GetDataFromDb(maxCount).GetAwaiter().GetResult();
                }

                _maxCount = maxCount;
                updateData = new AlarmUpdateData(
                    newData.Deleted.ToArray(),
                    newData.Inserted.Values.ToArray(),
                    newData.Updated.Values.ToArray());

                // Queued changes are discarded after every call, whichever path produced the
                // result.
                _updateData.Clear();
            }
            return new AlarmFetchUpdateData(updateData);
        }

        /// <summary>
        /// Input that is not a Collection of UpdatedAlarmLine queues nothing. For each line, the
        /// code skips a null line, a source with no FQID, and a line the user cannot read unless
        /// the VMS user is an administrator. It then checks read permission on the source: access
        /// denied skips the line, access granted may queue it, and inherited access marks the
        /// batch.
        /// </summary>
        public override void Update(object values)
        {
            Collection<UpdatedAlarmLine> alarms = values as Collection<UpdatedAlarmLine>;
            bool triggerUpdate = false;
            Collection<FetchCacheData<AlarmLine>> filteredAlarms = new Collection<FetchCacheData<AlarmLine>>();
            if (alarms != null)
            {
                foreach (UpdatedAlarmLine line in alarms)
                {
                    if (line.AlarmLine != null)
                    {
                        //add alarm
                        FQID fqid = _typeConverter.GetFQID(line.AlarmLine.SourceId);
                        if (fqid != null)
                        {
                            if (_vmsUser.IsAdministrator || _alarmAuthorization.CanRead(_users, line.AlarmLine))
                            {
                                AuthorizationType authorized = _permissionManager.CheckReadPermission(_users, fqid.Kind, fqid.ObjectId.ToString());
                                switch (authorized)
                                {
                                    case AuthorizationType.AccessDenied:
                                        continue;

                                    case AuthorizationType.AccessGranted:
                                        {
                                            AuthorizationType accessControlEventAuthorized = AuthorizationType.AccessGranted;
                                            // For access-control sources, permission is checked
                                            // again on the alarm's MessageId, and for units the
                                            // unit itself must also be readable, otherwise the
                                            // result is treated as inherited.
                                            if (fqid.Kind == AccessControlKind.AccessControlServerKind || fqid.Kind == AccessControlKind.AccessControlUnitKind || fqid.Kind == AccessControlKind.AccessControlEventSourceKind)
                                            {
                                                accessControlEventAuthorized = _permissionManager.CheckReadPermission(_users, fqid.Kind, line.AlarmLine.MessageId.ToString());
                                                if (fqid.Kind == AccessControlKind.AccessControlUnitKind && !_accessControlSecurityHandler.CanReadUnit(fqid.ObjectId, _vmsUser))
                                                {
                                                    accessControlEventAuthorized = AuthorizationType.AccessInherited;
                                                }
                                            }

                                            if (accessControlEventAuthorized == AuthorizationType.AccessGranted)
                                            {
                                                // Queues the line with its deleted flag, so a
                                                // deletion reaches the cache as a removed entry.
                                                filteredAlarms.Add(new AlarmCacheData(line.AlarmLine, line.Deleted));
                                            }
                                            else if (accessControlEventAuthorized == AuthorizationType.AccessInherited)
                                            {
                                                triggerUpdate = true;
                                            }
                                        }
                                        continue;

                                    case AuthorizationType.AccessInherited:
                                        triggerUpdate = true;
                                        continue;
                                }
                            }
                        }
                    }
                }
            }

            // If any line in the batch resolved to inherited access, none of the batch is queued,
            // including lines that were granted.
            if (triggerUpdate == false)
            {
                lock (_updateReturnDataLock)
                {
                    //order the list so events come in correct time order
                    foreach (var update in filteredAlarms.OrderBy(t => t.Time))
                    {
                        if (_updateData.ContainsKey(update.Id))
                        {
                            _updateData[update.Id] = update;
                        }
                        else
                        {
                            _updateData.Add(update.Id, update);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads alarms from offset 0 up to maxCount for these users, wraps each one as a
        /// non-deleted entry, and lets the cache's Replace fill the returned change set. Because
        /// _vmsUser is never null here, the final argument is always false.
        /// </summary>
        private async Task<FetchSessionUpdateData<AlarmLine>> GetDataFromDb(int maxCount)
        {
            AlarmLine[] alarmLines = await _alarmRepository.GetAlarmsAsync(0, maxCount, _filter, _users, _vmsUser?.IsAdministrator ?? false, (_vmsUser == null));
            Collection<FetchCacheData<AlarmLine>> updatedData = new Collection<FetchCacheData<AlarmLine>>();
            foreach (var line in alarmLines)
            {
                updatedData.Add(new AlarmCacheData(line, false));
            }

            FetchSessionUpdateData<AlarmLine> newData = new FetchSessionUpdateData<AlarmLine>();
            _cache.Replace(updatedData, newData);
            return newData;
        }

        /// <summary>
        /// Balances the Increment made in the constructor.
        /// </summary>
        public override void Close()
        {
            _alarmSessionPerformanceCounter.Decrement();
        }
    }
}
