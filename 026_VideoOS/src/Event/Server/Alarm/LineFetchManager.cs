/*
 * Keeps alarm and event fetch sessions in two concurrent dictionaries keyed by session id, and
 * records each session's last access time in _sessionTime. A client starts a session, polls
 * GetLines (the first poll starts the session and every poll refreshes its time), and finally
 * stops it. A background thread closes sessions that have not been polled for two minutes. Lines
 * raised by the two update controllers are sent to every open session as tasks on schedulers
 * limited to 100 concurrent tasks. While the previous batch is still running, new lines are
 * buffered and sent with a later batch. Construct the manager, call Start, and call Close when
 * finished.
 */
namespace VideoOS.Event.Server.Alarm
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Threading.Tasks.Schedulers;

    using VideoOS.Central.Util;
    using VideoOS.Event.Server.AccessControl;
    using VideoOS.Event.Server.Alarm.FetchSession;
    using VideoOS.Event.Server.Event;
    using VideoOS.Event.Server.Security;
    using VideoOS.Event.Server.UserValidation.Data;
    using VideoOS.Event.Server.WebService.Alarm;

    /// <summary>
    /// The line fetch manager.
    /// </summary>
    internal class LineFetchManager
    {
        #region Fields

        /// <summary>
        /// Passed to every session this manager creates.
        /// </summary>
        private readonly PermissionManager _permissionManager;

        private readonly AlarmLineFetchUpdateController _alarmUpdateController;

        private readonly EventLineFetchUpdateController _eventUpdateController;

        /// <summary>
        /// At most 100 alarm update tasks run at once. Events have their own scheduler, so each
        /// kind has its own limit.
        /// </summary>
        private readonly LimitedConcurrencyLevelTaskScheduler _alarmUpdateScheduler;

        private readonly TaskFactory _alarmTaskfactory;

        private readonly LimitedConcurrencyLevelTaskScheduler _eventUpdateScheduler;

        private readonly TaskFactory _eventTaskfactory;

        /// <summary>
        /// Holds open alarm sessions keyed by session.Id. StopSession and the clean up thread
        /// remove entries from here and from _sessionTime.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, AlarmLineFetchSession> _alarmSessions = new ConcurrentDictionary<Guid, AlarmLineFetchSession>();

        private readonly ConcurrentDictionary<Guid, EventLineFetchSession> _eventSessions = new ConcurrentDictionary<Guid, EventLineFetchSession>();

        /// <summary>
        /// Holds the time of the last creation or poll for alarm and event sessions alike. The
        /// clean up thread compares these times against _timeOut.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, DateTime> _sessionTime = new ConcurrentDictionary<Guid, DateTime>();

        /// <summary>
        /// Makes creating and stopping event sessions wait for a running fan-out, and the other way
        /// round.
        /// </summary>
        private readonly object _eventSessionLock = new object();

        private readonly object _alarmSessionLock = new object();

        /// <summary>
        /// A session becomes idle after two minutes without a poll.
        /// </summary>
        private readonly TimeSpan _timeOut = new TimeSpan(0, 2, 0);

        /// <summary>
        /// Collects alarm lines that arrive while the previous fan-out is still running, so they go
        /// out with the next batch.
        /// </summary>
        private readonly List<UpdatedAlarmLine> _waitingAlarmUpdates = new List<UpdatedAlarmLine>();

        private readonly List<EventLine> _waitingEventUpdates = new List<EventLine>();

        private Thread _cleanUpThread;

        /// <summary>
        /// Set by Close. The clean up loop checks it every 100 ms.
        /// </summary>
        private bool _stop;

        /// <summary>
        /// The update handler only dispatches a new batch when this task is null or completed.
        /// </summary>
        private Task _alarmCompletionTask;

        private Task _eventCompletionTask;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFetchManager"/> class.
        /// </summary>
        /// <param name="permissionManager">
        /// The permission manager.
        /// </param>
        /// <param name="alarmUpdateController">
        /// The alarm update controller.
        /// </param>
        /// <param name="eventUpdateController">
        /// The event update controller.
        /// </param>
        public LineFetchManager(PermissionManager permissionManager, AlarmLineFetchUpdateController alarmUpdateController, EventLineFetchUpdateController eventUpdateController)
        {
            // Any missing dependency is rejected before a field is assigned or an event handler is
            // attached.
            if (permissionManager == null)
            {
                throw new ArgumentNullException("permissionManager");
            }

            if (alarmUpdateController == null)
            {
                throw new ArgumentNullException("alarmUpdateController");
            }

            if (eventUpdateController == null)
            {
                throw new ArgumentNullException("eventUpdateController");
            }

            this._permissionManager = permissionManager;
            this._alarmUpdateController = alarmUpdateController;
            this._eventUpdateController = eventUpdateController;

            // Each scheduler backs its own TaskFactory, so every task that factory starts runs
            // under that scheduler's limit of 100.
            this._alarmUpdateScheduler = new LimitedConcurrencyLevelTaskScheduler(100);
            this._eventUpdateScheduler = new LimitedConcurrencyLevelTaskScheduler(100);
            this._alarmTaskfactory = new TaskFactory(this._alarmUpdateScheduler);
            this._eventTaskfactory = new TaskFactory(this._eventUpdateScheduler);

            // Subscribing in the constructor means lines raised before Start are already
            // dispatched. Close detaches both handlers.
            this._alarmUpdateController.LineFetchUpdateEvent += this._alarmUpdateController_LineFetchUpdateEvent;
            this._eventUpdateController.LineFetchUpdateEvent += this._eventUpdateController_LineFetchUpdateEvent;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the session clean up thread.
        /// </summary>
        public void Start()
        {
            // The thread only runs CleanUpThreadFunc, which loops until _stop is set.
            this._cleanUpThread = new Thread(this.CleanUpThreadFunc, ThreadConstants.DefaultThreadStackSize);
            this._cleanUpThread.Name = "Alarm line session clean up thread";
            this._cleanUpThread.Start();
        }

        /// <summary>
        /// Closes all sessions and stops the clean up thread.
        /// </summary>
        public void Close()
        {
            // Set first so the clean up loop sees it and exits after its current 100 ms sleep.
            this._stop = true;

            // Sessions are closed but stay in the dictionaries.
            foreach (AlarmLineFetchSession session in this._alarmSessions.Values)
            {
                session.Close();
            }

            foreach (EventLineFetchSession session in this._eventSessions.Values)
            {
                session.Close();
            }

            this._alarmUpdateController.LineFetchUpdateEvent -= this._alarmUpdateController_LineFetchUpdateEvent;
            this._eventUpdateController.LineFetchUpdateEvent -= this._eventUpdateController_LineFetchUpdateEvent;

            // Waits up to 3 seconds for the loop to notice _stop, then aborts the thread. If Start
            // was never called, this step is skipped.
            if (this._cleanUpThread != null && !this._cleanUpThread.Join(3000))
            {
                this._cleanUpThread.Abort();
            }
        }

        /// <summary>
        /// Starts an alarm fetch session.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="userIds">
        /// The user ids.
        /// </param>
        /// <returns>
        /// The session id.
        /// </returns>
        public Guid StartAlarmSession(AlarmFilter filter, UserId[] userIds)
        {
            AlarmLineFetchSession session;
            lock (this._alarmSessionLock)
            {
                // A user without access control read access gets an extra condition that excludes
                // access control events. A null Conditions array counts as empty. The caller's
                // filter object is changed in place.
                if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
                {
                    filter.Conditions = (filter.Conditions ?? new Condition[0]).Concat(CreateAccessControlExclusion()).ToArray();
                }

                session = new AlarmLineFetchSession(filter, userIds, this._permissionManager);
                // The session's time is recorded at creation, so a session that is never polled
                // also expires.
                this._alarmSessions.TryAdd(session.Id, session);
                this._sessionTime.TryAdd(session.Id, DateTime.UtcNow);
            }

            return session.Id;
        }

        /// <summary>
        /// Starts an event fetch session.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="userIds">
        /// The user ids.
        /// </param>
        /// <returns>
        /// The session id.
        /// </returns>
        public Guid StartEventSession(EventFilter filter, UserId[] userIds)
        {
            EventLineFetchSession session;
            lock (this._eventSessionLock)
            {
                if (!AccessControlSecurityHandler.HasAccessControlReadAccess(userIds))
                {
                    filter.Conditions = (filter.Conditions ?? new Condition[0]).Concat(CreateAccessControlExclusion()).ToArray();
                }

                session = new EventLineFetchSession(filter, userIds, this._permissionManager);
                this._eventSessions.TryAdd(session.Id, session);
                this._sessionTime.TryAdd(session.Id, DateTime.UtcNow);
            }

            return session.Id;
        }

        /// <summary>
        /// Stops a session.
        /// </summary>
        /// <param name="id">
        /// The session id.
        /// </param>
        public void StopSession(Guid id)
        {
            DateTime lastTime;
            bool found = false;

            // The alarm dictionary is checked first and the event dictionary only if the id was
            // not found there. An unknown id does nothing apart from the timestamp removal below.
            lock (this._alarmSessionLock)
            {
                AlarmLineFetchSession alarmSession;
                this._alarmSessions.TryRemove(id, out alarmSession);
                if (alarmSession != null)
                {
                    alarmSession.Close();
                    found = true;
                }
            }

            if (!found)
            {
                lock (this._eventSessionLock)
                {
                    EventLineFetchSession eventSession;
                    this._eventSessions.TryRemove(id, out eventSession);
                    if (eventSession != null)
                    {
                        eventSession.Close();
                    }
                }
            }

            // Runs whether or not a session was found, so no stale timestamp is left behind.
            this._sessionTime.TryRemove(id, out lastTime);
        }

        /// <summary>
        /// Gets the lines of a session.
        /// </summary>
        /// <param name="sessionId">
        /// The session id.
        /// </param>
        /// <param name="maxCount">
        /// The max count.
        /// </param>
        /// <returns>
        /// The <see cref="FetchUpdateData"/>.
        /// </returns>
        public FetchUpdateData GetLines(Guid sessionId, int maxCount)
        {
            AlarmLineFetchSession alarmSession;
            // Alarm sessions are checked before event sessions. Both lookups read the concurrent
            // dictionaries without taking the session locks.
            if (this._alarmSessions.TryGetValue(sessionId, out alarmSession))
            {
                // Sessions are started lazily, on the first poll rather than at creation.
                if (!alarmSession.IsRunning)
                {
                    alarmSession.Start();
                }

                DateTime newTime = DateTime.UtcNow;
                // Refreshes the idle timer. If the clean up thread removed the entry between the
                // lookup and this call, it is added back.
                this._sessionTime.AddOrUpdate(sessionId, newTime, (key, oldValue) => newTime);
                return alarmSession.GetLines(maxCount);
            }

            EventLineFetchSession eventSession;
            if (this._eventSessions.TryGetValue(sessionId, out eventSession))
            {
                if (!eventSession.IsRunning)
                {
                    eventSession.Start();
                }

                DateTime newTime = DateTime.UtcNow;
                this._sessionTime.AddOrUpdate(sessionId, newTime, (key, oldValue) => newTime);
                return eventSession.GetLines(maxCount);
            }

            // Reached for an id that was never issued, was stopped, or was removed as idle.
            throw new AlarmServiceFaultException("Unknown session", AlarmFaultType.UnknownSession);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a single condition that rejects lines whose Type equals the access control event
        /// type string.
        /// </summary>
        private static Condition[] CreateAccessControlExclusion()
        {
            return new[]
                       {
                           new Condition
                               {
                                   Target = Target.Type,
                                   Operator = Operator.NotEquals,
                                   Value = "Access Control System Event"
                               }
                       };
        }

        /// <summary>
        /// Event lines take the same path as alarm lines in the handler below.
        /// </summary>
        private void _eventUpdateController_LineFetchUpdateEvent(object sender, LineFetchUpdateArgs<EventLine> args)
        {
            // Lines are appended before the gate is checked, so lines that arrive while a batch is
            // running are kept for a later call.
            this._waitingEventUpdates.AddRange(args.Lines);
            // A new batch goes out only after the previous one has finished. Otherwise the lines
            // stay buffered until a later event finds the scheduler done.
            if (this._eventCompletionTask == null || this._eventCompletionTask.IsCompleted)
            {
                lock (this._eventSessionLock)
                {
                    foreach (EventLineFetchSession session in this._eventSessions.Values)
                    {
                        // Each session gets its own copy of the buffer, so no session shares its
                        // collection with another or with the buffer that is cleared below.
                        EventLine[] lines = new EventLine[this._waitingEventUpdates.Count];
                        this._waitingEventUpdates.CopyTo(lines);
                        // session.Update takes object, so the collection is passed as the task
                        // state argument.
                        this._eventTaskfactory.StartNew(new Action<object>(session.Update), new Collection<EventLine>(lines));
                    }
                }

                // The buffer is cleared even when there are no sessions, so those lines are
                // dropped.
                this._waitingEventUpdates.Clear();
                // The next handler call checks this task to decide whether it may dispatch.
                this._eventCompletionTask = this._eventUpdateScheduler.GetCompletion;
            }
        }

        /// <summary>
        /// The alarm handler works the same way as the event handler above: buffer, gate on the
        /// last batch, copy the buffer per session, clear.
        /// </summary>
        private void _alarmUpdateController_LineFetchUpdateEvent(object sender, LineFetchUpdateArgs<UpdatedAlarmLine> args)
        {
            this._waitingAlarmUpdates.AddRange(args.Lines);
            if (this._alarmCompletionTask == null || this._alarmCompletionTask.IsCompleted)
            {
                lock (this._alarmSessionLock)
                {
                    foreach (AlarmLineFetchSession session in this._alarmSessions.Values)
                    {
                        UpdatedAlarmLine[] lines = new UpdatedAlarmLine[this._waitingAlarmUpdates.Count];
                        this._waitingAlarmUpdates.CopyTo(lines);
                        this._alarmTaskfactory.StartNew(new Action<object>(session.Update), new Collection<UpdatedAlarmLine>(lines));
                    }
                }

                this._waitingAlarmUpdates.Clear();
                this._alarmCompletionTask = this._alarmUpdateScheduler.GetCompletion;
            }
        }

        private void CleanUpThreadFunc()
        {
            // The counter goes up once per 100 ms sleep and the scan runs at 600, so it runs about
            // once a minute. A session can therefore sit idle for up to about three minutes before
            // it is closed.
            int counter = 0;
            AlarmLineFetchSession alarmSession;
            EventLineFetchSession eventSession;
            DateTime lastTime;

            while (!this._stop)
            {
                if (counter == 600)
                {
                    counter = 0;
                    List<Guid> removed = new List<Guid>();
                    foreach (KeyValuePair<Guid, DateTime> entry in this._sessionTime)
                    {
                        // Example: at 12:05:00 the cutoff is 12:03:00, so a session last polled at
                        // 12:02:59 is removed.
                        if (entry.Value < DateTime.UtcNow.Subtract(this._timeOut))
                        {
                            // The alarm dictionary is tried first, then the event dictionary. A
                            // timestamp whose id is in neither dictionary is left in place.
                            this._alarmSessions.TryRemove(entry.Key, out alarmSession);
                            if (alarmSession != null)
                            {
                                alarmSession.Close();
                                removed.Add(entry.Key);
                            }
                            else
                            {
                                this._eventSessions.TryRemove(entry.Key, out eventSession);
                                if (eventSession != null)
                                {
                                    eventSession.Close();
                                    removed.Add(entry.Key);
                                }
                            }
                        }
                    }

                    // Timestamps are removed after the scan, and only for sessions that were
                    // actually closed.
                    foreach (Guid id in removed)
                    {
                        this._sessionTime.TryRemove(id, out lastTime);
                    }
                }

                counter++;
                Thread.Sleep(100);
            }
        }

        #endregion
    }
}
