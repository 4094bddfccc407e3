/*
 * Keeps one user's filtered view of event lines. The view is loaded from the repository for a
 * requested window size and then kept current by pushed lines that pass a read-permission check.
 * Both paths feed a cache, whose reported changes are merged into a pending update payload that
 * GetLines returns. GetLines and Update take _updateReturnDataLock, since both change the cache
 * and the pending data. The constructor increments the performance counter and Close decrements
 * it, so each session should be closed exactly once. Start does nothing, and IsRunning is always
 * true.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    public class EventLineFetchSession : LineFetchSession<EventFilter>
    {
        private readonly EventLineFetchSessionCache _cache;
        private readonly IEventLineRepository _eventLineRepository;
        private readonly IPermissionManager _permissionManager;
        private readonly IPerformanceCounter _eventSessionPerformanceCounter;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly object _updateReturnDataLock = new object();
        private readonly EventFilter _filter;
        private readonly EventFetchSessionUpdateData _updateReturnData = new EventFetchSessionUpdateData();
        private readonly IUser _vmsUser;
        private readonly IUser[] _users;

        /// <summary>
        /// This is the last window size asked for. It starts at 0, so the first GetLines call with
        /// a positive size loads from the repository.
        /// </summary>
        private int _maxCount;

        public EventLineFetchSession(IEventLineRepository eventLineRepository, EventFilter filter, IUser[] userIds,
            IPermissionManager permissionManager, IPerformanceCounter eventSessionPerformanceCounter, IFullyQualifiedIdentifierProvider typeConverter)
        {
            _eventLineRepository = eventLineRepository;
            _filter = filter;
            // Its administrator flag is passed later to the repository query.
            _vmsUser = UserIdUtilities.FindVMSUserId(userIds) ?? throw new ArgumentException("VMS user not found", nameof(userIds));
            _users = userIds;
            _permissionManager = permissionManager;
            _eventSessionPerformanceCounter = eventSessionPerformanceCounter;
            _typeConverter = typeConverter;

            _cache = new EventLineFetchSessionCache(filter);

            _eventSessionPerformanceCounter.Increment();
        }

        public override EventFilter Filter => _filter;

        public override bool IsRunning => true;

        public override void Start()
        {
        }

        public override FetchUpdateData GetLines(int maxCount)
        {
            EventUpdateData data;
            lock (_updateReturnDataLock)
            {
                // A larger window reloads from the repository. A smaller one asks the cache to
                // trim to maxCount with no new lines, and merges only if the cache reports a
                // change. An equal window only returns pending data. For example, calls with 50,
                // 100 and 20 reload for 0→50 and 50→100, then trim for 20.
                if (maxCount > _maxCount)
                    GetDataFromDb(maxCount);
                else
                    if (maxCount < _maxCount)
                {
                    var updateData = new FetchSessionUpdateData<EventLine>();
                    if (_cache.Update(null, maxCount, updateData))
                        _updateReturnData.Merge(updateData);
                }

                // The size is stored after the branch, so later pushed updates are trimmed to the
                // window just requested.
                _maxCount = maxCount;
                data = _updateReturnData.GetUpdateData();
            }

            return new EventFetchUpdateData(data);
        }

        public override void Update(object values)
        {
            var lines = values as Collection<EventLine>;
            var sourceUnauthorized = false;
            var cacheData = new Collection<FetchCacheData<EventLine>>();

            foreach (var eventLine in lines)
            {
                // Lines without a source skip every permission check and are always cached.
                if (eventLine.SourceId != Guid.Empty)
                {
                    var fqid = _typeConverter.GetFQID(eventLine.SourceId);
                    // A source that does not resolve to an identifier drops only this line and
                    // does not block the batch.
                    if (fqid != null)
                    {
                        var auth = _permissionManager.CheckReadPermission(_users, fqid.Kind, fqid.ObjectId.ToString());
                        if (auth == AuthorizationType.Authorized)
                        {
                            var extraAuthorization = AuthorizationType.Authorized;
                            // For access-control server, unit and event-source kinds, read
                            // permission is checked a second time with the message id as the
                            // object id.
                            if (fqid.Kind == AccessControlKind.AccessControlServerKind ||
                                fqid.Kind == AccessControlKind.AccessControlUnitKind ||
                                fqid.Kind == AccessControlKind.AccessControlEventSourceKind)
                            {
                                extraAuthorization = _permissionManager.CheckReadPermission(_users, fqid.Kind, eventLine.MessageId.ToString());
                            }

                            if (extraAuthorization == AuthorizationType.Authorized)
                            {
                                cacheData.Add(new EventLineCacheData(eventLine));
                            }
                            else
                            if (extraAuthorization == AuthorizationType.Unauthorized)
                            {
                                sourceUnauthorized = true;
                            }
                        }
                        else
                        if (auth == AuthorizationType.Unauthorized)
                        {
                            sourceUnauthorized = true;
                        }
                    }
                }
                else
                {
                    cacheData.Add(new EventLineCacheData(eventLine));
                }
            }
            // A single Unauthorized result discards the whole batch, including lines that passed.
            // Other non-Authorized results drop only their own line.
            if (!sourceUnauthorized)
            {
                lock (_updateReturnDataLock)
                {
                    var updateData = new FetchSessionUpdateData<EventLine>();
                    _cache.Update(cacheData, _maxCount, updateData);
                    _updateReturnData.Merge(updateData);
                }
            }
        }

        private void GetDataFromDb(int maxCount)
        {
            // Reads from offset 0 up to maxCount lines. It runs under _updateReturnDataLock, taken
            // by GetLines.
            var data = _eventLineRepository.GetEventLines(0, maxCount, _filter, _users, _vmsUser.IsAdministrator, false);

            var cacheData = new Collection<FetchCacheData<EventLine>>();
            foreach (var line in data)
            {
                cacheData.Add(new EventLineCacheData(line));
            }

            var updateData = new FetchSessionUpdateData<EventLine>();
            // Replace swaps the cache contents. The changes it reports are merged so the next
            // GetLines returns them.
            _cache.Replace(cacheData, updateData);
            _updateReturnData.Merge(updateData);
        }

        public override void Close()
        {
            // This balances the Increment in the constructor.
            _eventSessionPerformanceCounter.Decrement();
        }
    }
}
