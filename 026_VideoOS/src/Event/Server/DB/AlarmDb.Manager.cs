/*
 * Connects server callers to the alarm and event database handlers. Reads check the caller's user
 * ids for read access and then call a handler directly. Alarm writes check for write access, bump
 * the alarm-update performance counter and queue an action item on the alarm cache rather than
 * writing in the call. Every queued item carries the shared statistics cache and the line-fetch
 * update controller. Event reads flatten the SIDs and roles of all supplied user ids into arrays
 * for the handler. Cleanup deletes alarms, then sends statistic decrements and update notices for
 * the removed lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.UserValidation.Data;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.Event.Server.DB
{
	/// <summary>
	/// Class implementing the Alarm part prioviding interface to the rest of the server.
	/// </summary>
	internal class AlarmDbManager
	{

        #region Private fields

        /// <summary>
        /// These two instances are created once per manager and passed to every AddAlarmActionItem,
        /// so all queued adds share the same connection and handler objects.
        /// </summary>
        private AlarmDbHandlers.XPathSqlConnection _xPathSqlConnection = new AlarmDbHandlers.XPathSqlConnection();
        private AlarmDbHandlers.AlarmHandler _alarmHandler = new AlarmDbHandlers.AlarmHandler();

        /// <summary>
        /// Injected collaborators: the alarm cache is the queue that every alarm add, update and
        /// auto-close action item goes through, and the statistics cache and update controller are
        /// handed to those items.
        /// </summary>
        private readonly AlarmCache _alarmCache;
        private readonly Cache<BaseEvent> _eventCache;
        private readonly LineFetchManager _alarmLineFetchManager;
	    private readonly AlarmLineFetchUpdateController _alarmUpdateController;
	    private readonly AlarmDataSettingsManager _alarmDataSettingsManager;
        private readonly AlarmStatisticsCache _statisticsCache;

        #endregion

        /// <summary>
        /// Creates the DB manager.
        /// </summary>
        public AlarmDbManager(AlarmCache alarmCache, Cache<BaseEvent> eventCache, LineFetchManager alarmLineFetchManager,
			AlarmDataSettingsManager alarmDataSettingsManager, AlarmStatisticsCache statisticsCache, AlarmLineFetchUpdateController alarmUpdateController)
        {
            // References are stored without checks, so a null argument only shows up when a method
            // first uses that collaborator.
            _alarmCache = alarmCache;
            _eventCache = eventCache;

            _alarmLineFetchManager = alarmLineFetchManager;
            _alarmDataSettingsManager = alarmDataSettingsManager;
            _statisticsCache = statisticsCache;
            _alarmUpdateController = alarmUpdateController;
        }
        #region Protected and internal methods

		/// <summary>
		/// Adds a alarm. Use retry process for adding the alarm.
		/// </summary>
		public virtual void Add(VideoOS.Platform.Data.Alarm alarm, BaseEvent baseEvent)
		{
			// No database write happens in this method itself; the alarm and its triggering event
			// are wrapped in an AddAlarmActionItem and placed on the alarm cache along with the
			// shared handler, connection, statistics cache and update controller.
			_alarmCache.Add(new Alarm.AlarmActionItems.AddAlarmActionItem(alarm, baseEvent, _alarmHandler, _xPathSqlConnection,_statisticsCache,_alarmUpdateController));
        }

        /// <summary>
        /// Get the alarm with the specified id and userids
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get")]
        public virtual VideoOS.Platform.Data.Alarm Get(Guid id, UserId[] userIds)
        {
            // The read itself takes only the id, so the user ids matter here solely through the
            // access check that runs first.
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            return AlarmDbHandlers.AlarmHandler.Read(id);
        }

		/// <summary>
		/// Get the header of the alarm with the specified id and userids
		/// </summary>
		/// <param name="id"></param>
		/// <param name="userIds"></param>
		/// <returns></returns>
		public virtual EventHeader GetHeader(Guid id, UserId[] userIds)
		{
			AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
			// A new HeaderHandler is created per call, so no handler state carries over between
			// requests.
			AlarmDbHandlers.HeaderHandler handler = new AlarmDbHandlers.HeaderHandler();
			return handler.Read(id);
		}

        /// <summary>
        /// Gets the snapshots for the specified alarm
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public virtual SnapshotList GetSnapshots(Guid id, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            AlarmDbHandlers.SnapshotsHandler handler = new AlarmDbHandlers.SnapshotsHandler();
            return handler.Read(id);
        }

        /// <summary>
        /// Attaches a snapshot to an existing alarm
        /// </summary>
        /// <param name="id"></param>
        /// <param name="snapshot"></param>
        /// <param name="userIds"></param>
        public virtual void AttachSnapshot(Guid id, Snapshot snapshot, UserId[] userIds)
        {
            // Attaching is treated as a write and needs write access, unlike GetSnapshots; it goes
            // straight to the snapshots handler rather than through the alarm cache queue and does
            // not touch the update counter.
            AlarmDbHandlers.AlarmSecurityHandler.CheckWriteAccess(userIds);
            AlarmDbHandlers.SnapshotsHandler handler = new AlarmDbHandlers.SnapshotsHandler();
            handler.Write(id, snapshot);
        }

        /// <summary>
        /// Starts a new alarm fetch session.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        public virtual Guid StartAlarmLineSession(AlarmFilter filter, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            // The filter and user ids are handed to the fetch manager; the returned Guid is the
            // key that later calls to Get(maxCount, sessionId, userIds) and StopAlarmLineSession
            // must pass.
            return _alarmLineFetchManager.StartAlarmSession(filter, userIds);
        }

        /// <summary>
        /// Stops an alarm fetch session
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userIds"></param>
        public virtual void StopAlarmLineSession(Guid sessionId, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            // Stopping needs only read access and uses the same StopSession call as event
            // sessions, so alarm and event session ids are handled alike here.
            _alarmLineFetchManager.StopSession(sessionId);
        }

		/// <summary>
		/// Starts a new event fetch session.
		/// </summary>
		/// <param name="filter"></param>
		/// <param name="userIds"></param>
		/// <returns></returns>
		public virtual Guid StartEventLineSession(EventFilter filter, UserId[] userIds)
		{
			AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
			// Event sessions come from the same line fetch manager as alarm sessions, and their
			// lines are read through the same Get(maxCount, sessionId, userIds) overload.
			return _alarmLineFetchManager.StartEventSession(filter, userIds);
		}

		/// <summary>
		/// Stops an event fetch session
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="userIds"></param>
		public virtual void StopEventLineSession(Guid sessionId, UserId[] userIds)
		{
			AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
			_alarmLineFetchManager.StopSession(sessionId);
		}


		/// <summary>
		///  Gets up to 'maxCount' lines from the specified fetch session.
		/// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get")]
        public virtual FetchUpdateData Get(int maxCount, Guid sessionId, UserId[] userIds)
		{
			AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
		   // The parameter order flips here: this method takes maxCount first, while GetLines
		   // takes the session id first.
		   return  _alarmLineFetchManager.GetLines(sessionId, maxCount);
		}

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get")]
        public virtual AlarmLine[] Get(int from, int maxCount, AlarmFilter filter, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            // Every user id contributes all of its SIDs and roles to one combined array, and
            // duplicates across user ids are kept; for example, two user ids with SIDs {a, b} and
            // {b, c} give [a, b, b, c].
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            // The handler takes maxCount before from, the reverse of this method's own parameter
            // order, so both are easy to swap by mistake when editing.
            AlarmLine[] result = AlarmDbHandlers.AlarmLineHandler.Read(filter, sids.ToArray(), roles.ToArray(), maxCount, from);
            return result;
        }

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get")]
        public virtual AlarmLine[] Get(int maxCount, AlarmSearchCriteria[] filter, UserId[] userIds)
        {
            // This overload takes an array of search criteria and has no starting-position
            // argument; the SID and role arrays are built the same way as in the overload above.
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            AlarmLine[] result = AlarmDbHandlers.AlarmLineHandler.Read(filter, sids.ToArray(), roles.ToArray(), maxCount);
            return result;
        }

        public virtual EventLine[] GetEventLines(int from, int maxCount, EventFilter filter, UserId[] userIds)
        {
            // Here the user ids serve only as SID and role arrays for EventLineHandler; there is
            // no separate access check call before the read.
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            return AlarmDbHandlers.EventLineHandler.Read(filter, sids.ToArray(), roles.ToArray(), maxCount, from);
        }

        public virtual Task<Tuple<EventLine[], Guid, bool>> GetEventLines(Search.SearchFilter searchFilter, UserId[] userIds)
        {
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            // The handler's task is returned without being awaited, so any exception from the read
            // reaches the caller only when it awaits the task.
            return AlarmDbHandlers.EventLineHandler.Read(searchFilter, sids.ToArray(), roles.ToArray());
        }

        public virtual void UpdateAlarm(Guid id, KeyValuePair<string, string>[] updates, string author, UserId[] userIds)
		{
			// This overload passes the raw key/value updates, the author, the user ids and the
			// settings manager into the action item.
			AlarmDbHandlers.AlarmSecurityHandler.CheckWriteAccess(userIds);
			
            // The counter counts updates when they are queued, not when the action item is
            // applied.
            PerformanceCounters.AlarmUpdatesPerSec.Increment();
			_alarmCache.Add(new Alarm.AlarmActionItems.UpdateAlarmActionItem(id, updates, author, userIds, _statisticsCache, _alarmDataSettingsManager,_alarmUpdateController));
		}

        public virtual void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string author, string assignedTo, UserId[] userIds, Action<int> auditLogFunc)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckWriteAccess(userIds);
            // Despite its name, oldState ends up holding the display name of the state value
            // passed in, not of the alarm's previous state.
            string oldState = null;
            // The four built-in states map to fixed names, and any other number is looked up in
            // the configured states. For example, Alarm.State.Closed gives "Closed", while a
            // custom number with no configured match leaves oldState null.
            switch (state)
            {
                case (int)Alarm.State.New:
                    oldState = "New";
                    break;
                case (int)Alarm.State.InProgress:
                    oldState = "In progress";
                    break;
                case (int)Alarm.State.OnHold:
                    oldState = "On hold";
                    break;
                case (int)Alarm.State.Closed:
                    oldState = "Closed";
                    break;
                default:
					AlarmState alarmState = _alarmDataSettingsManager.LookupState(state);
					if (alarmState != null)
					{
						oldState = alarmState.Name;
					}
					break;
            }
            PerformanceCounters.AlarmUpdatesPerSec.Increment();
            // auditLogFunc is only handed to the action item; this method never calls it.
            _alarmCache.Add(new Alarm.AlarmActionItems.UpdateAlarmActionItemOld(id, text, state, oldState, priority, time, author, assignedTo, _statisticsCache, auditLogFunc, _alarmUpdateController));
        }
        [Obsolete("Used in old versions to do auto close on alarms. TODO:delete")]
        public virtual void SystemUpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string author, string assignedTo)
        {
            // This uses the same fixed-name mapping as UpdateAlarm but has no configured-state
            // lookup, so any state outside the four built-in values leaves oldState null; no user
            // ids are taken and no access check runs.
            string oldState = null;
            switch (state)
            {
                case (int)Alarm.State.New:
                    oldState = "New";
                    break;
                case (int)Alarm.State.InProgress:
                    oldState = "In progress";
                    break;
                case (int)Alarm.State.OnHold:
                    oldState = "On hold";
                    break;
                case (int)Alarm.State.Closed:
                    oldState = "Closed";
                    break;
            }
            PerformanceCounters.AlarmUpdatesPerSec.Increment();
            _alarmCache.Add(new Alarm.AlarmActionItems.SystemUpdateAlarmActionItem(id, text, state, oldState, priority, time, author, assignedTo, _statisticsCache, _alarmUpdateController));
        }

        public virtual void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckWriteAccess(userIds);
            // The list starts with objectId itself, so at least one action item is queued even
            // when no door units are found.
            var alarmSources = new List<Guid> { objectId };
            // Extra sources are added only if every step succeeds: objectId is a plug-in item, its
            // DrarivelItem is an access control integration item in the door category, its server
            // has an access control system, and its element is an AccessControlUnit. If any step
            // fails, only objectId is used.
            Items.PlugInItem item = Items.ItemStatus.getInstance().Item(objectId) as Items.PlugInItem;
            
            if (item != null && item.DrarivelItem != null)
            {
                VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlIntegrationItem drarivelItem =  item.DrarivelItem as VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlIntegrationItem;
                if (drarivelItem != null && drarivelItem.ContainsAccessControlCategory((Category)CategoryHandler.CategoryUnitTypeDoor))
                {

					AccessControl.AccessControlSystem accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(drarivelItem.FQID.ServerId.Id);
					if (accessControlSystem != null)
					{
						AccessControlUnit accessControlUnit = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(drarivelItem.FQID.ObjectId) as AccessControlUnit;
						if (accessControlUnit != null)
						{
                            // The Id of each door access point unit is appended, with no duplicate
                            // check; for example, a door with two access points gives three
                            // sources in total.
                            var doorAccessPointUnits = new List<AccessControlUnit>(DoorHelper.GetAllDoorAccessPointUnits(accessControlUnit));

                            alarmSources.AddRange(doorAccessPointUnits.ConvertAll(new Converter<AccessControlUnit, Guid>(x => x.Id)));
						}
					}
                }
            }

            // The counter rises by the number of sources, matching one queued item per source;
            // three sources add 3.
            PerformanceCounters.AlarmUpdatesPerSec.IncrementBy(alarmSources.Count);

			foreach( Guid sourceId in alarmSources)
			{
				// Each source gets its own UpdateMultipleAlarmActionItem with the same old state,
				// new state, time and assignee.
				_alarmCache.Add(new Alarm.AlarmActionItems.UpdateMultipleAlarmActionItem(sourceId, oldState, newState, time, assignedTo, userIds, _statisticsCache, _alarmUpdateController));
			}
        }

        public virtual IEnumerable<Statistic> GetStatistics(UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            // Statistics come from the statistics cache, which the queued action items and
            // CleanUpAlarms feed, rather than from a database read.
            return _statisticsCache.GetUserStatistics(userIds);
        }

		/// <summary>
		/// Get the alarm history for a given alarm
		/// </summary>
		/// <param name="id">the alarmId</param>
		/// <param name="userIds">the userIds</param>
		/// <returns></returns>
		public virtual AlarmHistory[] GetAlarmHistory(Guid id, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            // GetAlarmHistory uses an instance Read returning AlarmHistory records, while
            // GetAlarmUpdateHistory below calls the static ReadUpdates on the same handler class
            // and returns AlarmUpdate records.
            AlarmDbHandlers.AlarmUpdateHandler handler = new AlarmDbHandlers.AlarmUpdateHandler();
            return handler.Read(id);
        }

        /// <summary>
        /// Get the historical updates for an alarm
        /// </summary>
        /// <param name="id">the id of the alarm</param>
        /// <param name="userIds">information about the users</param>
        /// <returns></returns>
        public virtual AlarmUpdate[] GetAlarmUpdateHistory(Guid id, UserId[] userIds)
        {
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);

           
            return AlarmDbHandlers.AlarmUpdateHandler.ReadUpdates(id);
            
        }

        /// <summary>
        /// Clean up alarms in the DB. All alarms whose TimeTooBeDeleted is smaller than DateTime.Now is deleted
        /// </summary>
        public int CleanUpAlarms()
        {
            // No access check runs here. The cleanup handler returns the deleted lines, and these
            // drive both the statistics and the update notifications.
            AlarmDbHandlers.AlarmCleanUpHandler cleanup = new AlarmDbHandlers.AlarmCleanUpHandler();
            List<FetchSession.UpdatedAlarmLine> deleted = cleanup.CleanUp();
            List<AlarmStatisticUpdate> list = new List<AlarmStatisticUpdate>();
			foreach(FetchSession.UpdatedAlarmLine line in deleted)
			{
				// Lines without an AlarmLine get no statistic update but still count and are still
				// sent to the update controller. For example, five deleted lines with one null
				// AlarmLine give four statistic updates, five notices and a return value of 5.
				if(line.AlarmLine!=null)
				{
					// The -1 takes one alarm off the count for that source and state.
					list.Add(new AlarmStatisticUpdate(line.AlarmLine.SourceId, line.AlarmLine.State, -1));
				}
			}
            // Statistics are adjusted before fetch sessions are notified, and AlarmUpdate is
            // called even when the list is empty.
            _statisticsCache.AlarmUpdate(list);
            _alarmUpdateController.NewUpdateAlarms(deleted);
            return deleted.Count;
        }

        public int SetAlarmsToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed)
        {
            AlarmDbHandlers.AlarmCleanUpHandler cleanup = new AlarmDbHandlers.AlarmCleanUpHandler();
            // Two cut-off times go to the handler, one for closed alarms and one for all others;
            // its count is returned as is, and unlike CleanUpAlarms no statistics or update
            // notices are sent.
            return cleanup.SetToBeDeleted(deleteTimeOther, deleteTimeClosed);
        }

        public int GetAlarmsToBeDeleted()
        {
            AlarmDbHandlers.AlarmCleanUpHandler cleanup = new AlarmDbHandlers.AlarmCleanUpHandler();
            // A read-only count from a fresh cleanup handler; nothing is changed or notified.
            return cleanup.GetToBeDeleted();
        }

        /// <summary>
        /// Returns log messages from alarm messages.
        /// </summary>
        public virtual System.Collections.Generic.List<string> GetAlarmMessages()
        {
            // No user ids are taken, so the messages are not filtered per caller.
            return AlarmDbHandlers.AlarmPropertiesHandler.Messages();
        }


        /// <summary>
        /// Returns all UserIds
        /// </summary>
        /// <returns></returns>
        public virtual System.Collections.ObjectModel.ReadOnlyCollection<UserId> GetAllUsers()
        {
            // Both user listings are static pass-throughs with no access check; the server-scoped
            // variant passes its array of server ids through unchanged.
            return UserAndDeviceRightDbHandlers.UsersPermittedByHandler.GetAllUsers();
        }
        
        public virtual System.Collections.ObjectModel.ReadOnlyCollection<UserId> GetAllUsersOnServer(string[] serverId)
        {
            return UserAndDeviceRightDbHandlers.UsersPermittedByHandler.GetAllUsersOnServer(serverId);
        }

        /// <summary>
        /// Returns a list of all UserIds with permissions on any of the objectIds.
        /// </summary>
        /// <param name="objectIdList"></param>
        /// <returns></returns>
        public virtual List<UserId> GetUsersPermittedByObjectList(string[] objectIdList)
        {
            // A fresh handler is created for each call, and the object id strings are passed
            // through unchanged.
            UserAndDeviceRightDbHandlers.UsersPermittedByHandler handler = new UserAndDeviceRightDbHandlers.UsersPermittedByHandler();
            return handler.GetUsersPermittedByObjectList(objectIdList);
        }

        /// <summary>
        /// Returns a list of all UserIds with permissions on devices of type.
        /// </summary>
        public virtual List<UserId> GetUsersPermittedByType(Guid type)
        {
            UserAndDeviceRightDbHandlers.UsersPermittedByHandler handler = new UserAndDeviceRightDbHandlers.UsersPermittedByHandler();
            return handler.GetUsersPermittedByType(type);
        }

        /// <summary>
        /// Returns a list of all UserIds with permissions on devices of type.
        /// </summary>
        public virtual List<UserId> GetUsersPermittedByType(Guid type, string[] serverId)
        {
            // Same as the overload above, with the server id array passed through to narrow the
            // lookup.
            UserAndDeviceRightDbHandlers.UsersPermittedByHandler handler = new UserAndDeviceRightDbHandlers.UsersPermittedByHandler();
            return handler.GetUsersPermittedByType(type, serverId);
        }

        /// <summary>
        /// Returns details about an identity specified by SID
        /// </summary>
        public virtual UserId ReadIdentity(string nameOrSID, Guid serverId)
        {
            UserAndDeviceRightDbHandlers.ReadIdentityHandler handler = new UserAndDeviceRightDbHandlers.ReadIdentityHandler();
            // The name-or-SID string is passed through unchanged, so telling a name from a SID is
            // left to the handler.
            return handler.ReadIdentity(nameOrSID, serverId);
        }

        /// <summary>
        /// Return information about which of the object the user has permission on.
        /// </summary>
        public virtual bool[] GetIsPermittedByObjectList(string[] deviceIDs, UserId userId, Guid serverID)
        {
            UserAndDeviceRightDbHandlers.IsPermittedByObjectListHandler handler = new UserAndDeviceRightDbHandlers.IsPermittedByObjectListHandler();
            // Only userId.AllSids is passed, not its roles, and userId is dereferenced directly,
            // so it must not be null.
            return handler.IsPermittedByObjectList(deviceIDs, userId.AllSids, serverID);
        }

        #region Events

        /// <summary>
        /// Triggers the closing of an alarm.
        /// </summary>
        public virtual void AutoCloseAlarm(Guid objectId, Guid alarmDefinitionId, Guid messageId)
        {
            // No user ids or access check are involved; the counter is bumped and the close is
            // queued like any other alarm update.
            PerformanceCounters.AlarmUpdatesPerSec.Increment();
            _alarmCache.Add(new Alarm.AlarmActionItems.AutoCloseAlarmActionItem(objectId, alarmDefinitionId, messageId, _statisticsCache, _alarmUpdateController));
        }

        /// <summary>
        /// Adds an event. 
        /// </summary>
        /// <param name="baseEvent"></param>
        public virtual void AddEvent(BaseEvent baseEvent)
        {
            // Events go to the separate event cache rather than the alarm cache, and no update
            // counter is incremented.
            _eventCache.Add(baseEvent);
        }

        /// <summary>
        /// Gets an event
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        public virtual BaseEvent GetEvent(Guid id, UserId[] userIds)
        {
            // The single-event read uses the same sid and role filtering as GetEvents.
            AlarmDbHandlers.AlarmSecurityHandler.CheckReadAccess(userIds);
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            // GetAwaiter().GetResult() blocks the calling thread until the asynchronous read
            // finishes and rethrows its exception directly rather than wrapped in an
            // AggregateException.
            BaseEvent[] events = AlarmDbHandlers.EventsHandler.Read(new Guid[] { id }, sids.ToArray(), roles.ToArray()).GetAwaiter().GetResult();
            // A null result and an empty array both come back as null.
            return events == null ? null : events.FirstOrDefault();
        }


        public virtual Task<int> GetEventCount(SearchGroup searchGroup, UserId[] userIds)
        {
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            // The count task is returned unawaited; the SID and role arrays are built from every
            // supplied user id, as in the other event reads.
            return AlarmDbHandlers.EventLineHandler.ReadCount(searchGroup, sids.ToArray(), roles.ToArray());
        }

        public virtual Task<BaseEvent[]> GetEvents(Guid[] eventIds, UserId[] userIds)
        {
            IEnumerable<string> sids = userIds.ToList().SelectMany(x => x.AllSids);
            IEnumerable<Guid> roles = userIds.ToList().SelectMany(x => x.Roles);
            // The ids, SIDs and roles are handed to the same handler that GetEvent uses, but the
            // task is returned for the caller to await instead of being blocked on here.
            return AlarmDbHandlers.EventsHandler.Read(eventIds, sids.ToArray(), roles.ToArray());
        }

        /// <summary>
        /// Gets all alarms timed out or repeted 
        /// </summary>
        public virtual List<Tuple<int,string>> GetManageTimeoutAlarms(string alarmDefinitionId, int timeout, string ruleType)
        {
           AlarmDbHandlers.AlarmManagementTimeoutHandler handler = new AlarmDbHandlers.AlarmManagementTimeoutHandler();
           // The definition id, timeout and rule type are passed through unchanged, and the
           // handler decides which alarms qualify.
           return handler.GetManageTimeoutAlarms(alarmDefinitionId, timeout, ruleType);
        }
        
        /// <summary>
        /// Sets the alarm to management timeout handled
        /// </summary>
        public virtual void SetManagementTimeoutHandled(int alarmId)
        {
            // This is a static handler call that takes only the integer alarm id, with no access
            // check or counter change.
            AlarmDbHandlers.AlarmManagementTimeoutHandler.SetManagementTimeoutHandled(alarmId);
        }

        #endregion

        /// <summary>
        /// Check that the identity exists in the database
        /// </summary>
        public virtual bool IdentityExists(UserId userId, Guid serverId)
        {
            UserAndDeviceRightDbHandlers.ReadIdentityHandler handler =
                new UserAndDeviceRightDbHandlers.ReadIdentityHandler();
            // The identity list is the user's own Sid followed by each MemberOf entry. For
            // example, SID s in groups g1 and g2 gives [s, g1, g2], and a null MemberOf gives just
            // [s]; AllSids is not used here.
            var list = new System.Collections.Generic.List<string>();
            list.Add(userId.Sid);
            if( userId.MemberOf != null)
            {
                foreach (var member in userId.MemberOf)
                {
                    list.Add(member);
                }
            }
            return handler.IdentityExists(list.ToArray(), serverId);
        }

        /// <summary>
        /// The three GetAccessControlAlarms overloads are static pass-throughs with no access
        /// check. They look records up by alarm ids, by system and external event id, or by system,
        /// source and event type.
        /// </summary>
        public IEnumerable<AlarmDbHandlers.AccessControlAlarmRecord> GetAccessControlAlarms(IEnumerable<Guid> alarmIds)
        {
            return AlarmDbHandlers.AccessControlAlarmHandler.GetAccessControlAlarms(alarmIds);
        }

        public IEnumerable<AlarmDbHandlers.AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, string externalEventId, bool includeClosedAlarms)
        {
            // includeClosedAlarms is passed through as given, so whether closed alarms appear is
            // decided by the handler query.
            return AlarmDbHandlers.AccessControlAlarmHandler
                .GetAccessControlAlarms(accessControlSystemId, externalEventId, includeClosedAlarms);
        }

        public IEnumerable<AlarmDbHandlers.AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, Guid sourceId, Guid eventTypeId, bool includeClosedAlarms)
        {
            return AlarmDbHandlers.AccessControlAlarmHandler
                .GetAccessControlAlarms(accessControlSystemId, sourceId, eventTypeId, includeClosedAlarms);
        }
        #endregion
    }
}
