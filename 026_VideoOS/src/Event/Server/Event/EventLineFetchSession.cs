/*
 * Serves one client's live view of event lines. The first request, and any request for more lines,
 * reads from the database; smaller requests trim the cached window. Pushed event batches are
 * checked against the users' read permissions before they enter the cache. Every cache change is
 * reported as a diff and merged into _updateReturnData, which GetLines drains on each call, so the
 * client gets the initial page and then only changes. Access to the cache and the pending data
 * goes through _updateReturnDataLock, and construction and Close adjust the event-session
 * performance counter as a pair.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Event
{
    internal class EventLineFetchSession : LineFetchSession
    {
        #region Private Fields

        private readonly EventFilter _filter;
        private readonly UserId[] _userIds;
        private readonly PermissionManager _permissionManager;
        /// <summary>
        /// Window size from the previous GetLines call; it starts at 0, so a first call with a
        /// positive count always reads the database.
        /// </summary>
        private int _maxCount;
        private EventLineFetchSessionCache _cache;
        private EventFetchSessionUpdateData _updateReturnData = new EventFetchSessionUpdateData();
        private object _updateReturnDataLock = new object();

        #endregion

        #region Constructor

        public EventLineFetchSession(EventFilter filter, UserId[] userIds, PermissionManager permissionManager)
        {
            _filter = filter;
            _userIds = userIds;
            this._permissionManager = permissionManager;

            _cache = new EventLineFetchSessionCache(filter);
            PerformanceCounters.EventSessions.Increment();
        }

        #endregion

        public override bool IsRunning
        {
            get { return true; }
        }

        public override void Start()
        {
        }

        public override FetchUpdateData GetLines(int maxCount)
        {
            EventUpdateData updateData; 
            // Quick way to ensure that only the first read can be from db
            lock (_updateReturnDataLock)
            {
                // A larger window can hold events the cache never saw, so it is reloaded from the
                // database. A smaller one is trimmed inside the cache, and an equal one only
                // drains changes pushed through Update since the last call. For example, counts of
                // 50, 50, 20 and then 100 give a database read, a drain, a trim and another read.
                if (maxCount > _maxCount)
                {
                    GetDataFromDb(maxCount);
                }
                else if (maxCount < _maxCount)
                {
                    FetchSessionUpdateData<EventLine> underlyingUpdateData = new FetchSessionUpdateData<EventLine>();
                    if (_cache.Update(null, maxCount, underlyingUpdateData))
                    {
                        if (underlyingUpdateData != null)
                        {
                            _updateReturnData.Merge(underlyingUpdateData);
                        }
                    }
                }
                _maxCount = maxCount;
                updateData = _updateReturnData.GetUpdateData();
            }

            return new EventFetchUpdateData(updateData);
        }

        public override void Update(object values)
        {
            Collection<EventLine> updates = values as Collection<EventLine>;
            bool permissionBreak = false;
            Collection<FetchCacheData<EventLine>> cachedatas = new Collection<FetchCacheData<EventLine>>();
            // Events without a source skip the permission checks and are always cached; events
            // whose source id does not resolve to an FQID are dropped.
            foreach (EventLine entry in updates)
            {
                if (entry.SourceId != Guid.Empty)
                {
                    VideoOS.Platform.FQID fqid = TypeConverter.GetFQID(entry.SourceId);
                    if (fqid != null)
                    {
                        AuthorizationType authorization1 = _permissionManager.CheckReadPermission(_userIds, fqid.Kind,
                            fqid.ObjectId.ToString());

                        if (authorization1 == AuthorizationType.Ok)
                        {
                            AuthorizationType authorization2 = AuthorizationType.Ok;
                            // For access control servers, units and event sources, the user also
                            // needs read permission on the event's message id under the same kind.
                            if (fqid.Kind == Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind ||
                                fqid.Kind == Platform.AccessControl.Internal.AccessControlKind.AccessControlUnitKind ||
                                fqid.Kind == Platform.AccessControl.Internal.AccessControlKind.AccessControlEventSourceKind)
                            {
                                authorization2 =
                                    _permissionManager.CheckReadPermission(_userIds, fqid.Kind, entry.MessageId.ToString());
                            }
                            if (authorization2 == AuthorizationType.Ok)
                            {
                                cachedatas.Add(new EventLineCacheData(entry));
                            }
                            else if (authorization2 == AuthorizationType.Error)
                            {
                                permissionBreak = true;
                            }
                        }
                        else if (authorization1 == AuthorizationType.Error)
                        {
                            permissionBreak = true;
                        }
                    }
                }
                else
                {
                    cachedatas.Add(new EventLineCacheData(entry));
                }
            }
            // An Error result from any check discards the whole batch, including entries that
            // passed, while other non-Ok results drop only that one entry.
            if (permissionBreak == false)
            {
                lock (_updateReturnDataLock)
                {
                    FetchSessionUpdateData<EventLine> underlyingUpdateData = new FetchSessionUpdateData<EventLine>();
                    _cache.Update(cachedatas, _maxCount, underlyingUpdateData);
                    if (underlyingUpdateData != null)
                    {
                        _updateReturnData.Merge(underlyingUpdateData);
                    }
                }
            }
        }

        private void GetDataFromDb(int maxCount)
        {
            // The SIDs and roles of every user id are flattened into single arrays for the query,
            // which returns up to maxCount lines with a skip of 0.
            var sids = from x in _userIds.ToList() from y in x.AllSids select y;
            var roleIds = from x in _userIds.ToList() from y in x.Roles select y;
            // NOTE: we are skipping "skip" paramter for EventLineHandler.Read as seems it is not used by client at all
            EventLine[] lines = EventLineHandler.Read(_filter, sids.ToArray(), roleIds.ToArray(), maxCount, 0);
            Collection<FetchCacheData<EventLine>> cachedatas = new Collection<FetchCacheData<EventLine>>();
            foreach (EventLine line in lines)
            {
                cachedatas.Add(new EventLineCacheData(line));
            }
            FetchSessionUpdateData<EventLine> underlyingUpdateData = new FetchSessionUpdateData<EventLine>();
            // Replace swaps the whole cache content for the fresh read and records the difference,
            // which is merged into the pending changes; the caller already holds
            // _updateReturnDataLock.
            _cache.Replace(cachedatas, underlyingUpdateData);
            _updateReturnData.Merge(underlyingUpdateData);
        }

        public override void Close()
        {
            // Balances the increment made in the constructor.
            PerformanceCounters.EventSessions.Decrement();
        }
    }
}
