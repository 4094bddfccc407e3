namespace VideoOS.Recorder
{
    using System;

    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Interfaces.Scheduler;
    using VideoOS.Management.Common;
    using PatrollingSchema = VideoOS.Common.Integration.PatrollingSchema;

	/// <summary>
	/// Base class for all PTZ sessions.
	/// </summary>
	internal abstract class PtzSessionBase
	{
		/// <summary>
		/// Need it to test time.
		/// </summary>
		internal Func<DateTime> DateTimeUtcNow = () => { return DateTime.UtcNow; };

		/// <summary>
		/// Controller.
		/// </summary>
		protected IPtzController _ptzController;

		/// <summary>
		/// Priority.
		/// </summary>
		protected int _priority;

		/// <summary>
		/// Session state.
		/// </summary>
		protected SessionState _state;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzSessionBase"/> class.
		/// </summary>
		/// <param name="ptzController">Ptz controller.</param>
		/// <param name="priority">Priority.</param>
		internal PtzSessionBase(IPtzController ptzController, int priority)
		{
			if (ptzController == null)
			{
				throw new ArgumentNullException("ptzController");
			}
			// Initialised at creation so an unused session still has a last-use time for expiry
			// checks.
			LastRequestExecuted = DateTimeUtcNow();
            _ptzController = ptzController;
			_priority = priority;
		}

		/// <summary>
		/// Gets the controller.
		/// </summary>
		internal IPtzController PtzController
		{
			get
			{
				return _ptzController;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is stopped.
		/// </summary>
		internal bool IsStopped 
		{
			get
			{
				// State starts at its default value; IsStopped only holds if Stopped is that
				// default or Stop was called.
				return (_state == SessionState.Stopped);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is running.
		/// </summary>
		internal bool IsRunning 
		{
			get
			{
				return (_state == SessionState.Running);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is ready.
		/// </summary>
		internal virtual bool IsReady 
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance should be created again if expired.
		/// </summary>
		internal virtual bool KeepAlive 
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Start the session.
		/// </summary>
		internal virtual void Start()
		{
			if (IsRunning)
			{
				// Start is only rejected when already running; starting from stopped or paused is
				// allowed.
				throw new PtzException("Cannot start a session which is already running.", PtzErrorDetail.SessionStarting);
			}
			_state = SessionState.Running;
		}

		/// <summary>
		/// Stop the session.
		/// </summary>
		internal virtual void Stop()
		{
			_state = SessionState.Stopped;
		}

		/// <summary>
		/// Pause the session.
		/// </summary>
		internal virtual void Pause()
		{
			if (!IsRunning)
			{
				throw new PtzException("Cannot pause a session which is not running.", PtzErrorDetail.SessionPausing);
			}
			_state = SessionState.Paused;
		}

		/// <summary>
		/// Called when the device of the session has been started.
		/// </summary>
		internal virtual void OnDeviceStarted()
		{
		}

		/// <summary>
		/// Called before executing a request.
		/// </summary>
		/// <param name="request">Request to be executed.</param>
		/// <returns>True if request is allowed, false otherwise.</returns>
		internal virtual bool OnBeforeExecuteRequest(PtzRequestBase request)
		{
			// Timestamp is updated before the state check, so even a rejected request counts as
			// use.
			LastRequestExecuted = DateTimeUtcNow();
			if (!IsRunning)
			{
				throw new PtzException("Execute request on non-active session is not allowed", PtzErrorDetail.SessionNotExecuting);
			}
			return true;
		}

		/// <summary>
		/// Called when session has expired.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		/// <returns>True if expiration is allowed, false otherwise.</returns>
		internal virtual bool OnBeforeSessionExpired(Guid taskId)
		{
			return true;
		}

		/// <summary>
		/// Gets the priority.
		/// </summary>
		internal virtual int Priority 
		{
			get
			{
				return _priority;
			}
		}

		/// <summary>
		/// Gets the session state.
		/// </summary>
		internal SessionState State 
		{
			get
			{
				return _state;
			}
		}

		/// <summary>
		/// Gets the time the session was last used to access the ptz device.
		/// </summary>
		internal DateTime LastRequestExecuted { get; private set; }
	}

	/// <summary>
	/// Session task which will be called when session should be expired.
	/// </summary>
	internal sealed class SessionExpiredTask : ISchedulable
	{
		private PtzSessionBase _session;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.SessionExpiredTask"/> class.
		/// </summary>
		/// <param name="session">Session.</param>
		internal SessionExpiredTask(PtzSessionBase session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			_session = session;
		}

		#region ISchedulable Members
		/// <summary>
		/// Process task.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		public void ProcessTask(Guid taskId)
		{
			// Expiry is routed back through the controller, which asks the session via
			// OnBeforeSessionExpired before acting.
			_session.PtzController.OnSessionExpired(taskId, _session);
		}
		#endregion
	}

	/// <summary>
	/// Comparer used to put sessions in the right order.
	/// </summary>
	internal sealed class SessionComparer : System.Collections.IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Call priority.CompareTo.
		/// </summary>
		/// <param name="x">Session 1.</param>
		/// <param name="y">Session 2.</param>
		/// <returns>See priority.CompareTo.</returns>
		public int Compare(object x, object y)
		{
			PtzSessionBase s1 = (PtzSessionBase)x;
			PtzSessionBase s2 = (PtzSessionBase)y;
			// Ascending by priority; a locked session at int.MaxValue always sorts last.
			return s1.Priority.CompareTo(s2.Priority);
		}
		#endregion
	}

	/// <summary>
	/// Default session (for sessions which does not need any handling, place presets for example).
	/// </summary>
	internal sealed class PtzDefaultSession : PtzSessionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzDefaultSession"/> class.
		/// </summary>
		/// <param name="ptzController">Controller.</param>
		internal PtzDefaultSession(IPtzController ptzController) : base(ptzController, 0)
		{
		}

		#region PtzSessionBase overrides
		/// <summary>
		/// Gets a value indicating whether this instance is ready.
		/// </summary>
		internal override bool IsReady
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance should be created again if expired.
		/// </summary>
		internal override bool KeepAlive
		{
			get
			{
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Abstract session holding all common implementation for all patrolling sessions.
	/// </summary>
	internal abstract class PtzPatrollingSessionBase : PtzSessionBase
	{
        /// <summary>
        /// Set once a stop-and-move-to-end is requested; it suppresses normal resume and restart
        /// for the rest of the session.
        /// </summary>
        private bool _isStopping;
        /// <summary>
        /// Reset on every pause, so resume only knows about moves made during the latest pause.
        /// </summary>
        private bool _hasDeviceBeenMoved;
		private IPatrollingController _patrollingController;
		private bool _isReady = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzPatrollingSessionBase"/> class.
		/// </summary>
		/// <param name="ptzController">Controller.</param>
		/// <param name="priority">Priority.</param>
		/// <param name="profile">Patrolling schema.</param>
		internal PtzPatrollingSessionBase(IPtzController ptzController, int priority, PatrollingSchema profile) : base(ptzController, priority)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile");
			}
			_patrollingController = new PatrollingController(this, profile);
			PatrollingSchema = profile;
		}

        internal PtzPatrollingSessionBase(IPtzController ptzController, int priority, IPatrollingController patrollingController) : base(ptzController, priority)
        {
            if (patrollingController == null)
            {
				throw new ArgumentNullException("patrollingController");
            }
            _patrollingController = patrollingController;
            PatrollingSchema = patrollingController.Profile;
        }

		/// <summary>
		/// Gets a value indicating whether this instance is ready. If true, go to preset should not be called since the patrolling will go to preset.
		/// </summary>
		internal override bool IsReady
		{
			get
			{
				return _isReady;
			}
		}

		/// <summary>
		/// Gets the Patrolling schema (profile).
		/// </summary>
		public PatrollingSchema PatrollingSchema { get; private set; }

        #region PtzSessionBase overrides
		/// <summary>
		/// Start the session.
		/// </summary>
		internal override void Start()
		{
			// The state must be captured before base.Start overwrites it with Running.
			SessionState state = State;
			base.Start();
            if (_isStopping)
            {
	            // Added check for IsStarted to take care in patrolling during initializing, else devices can go stop while initializing
	            if (state == SessionState.Paused && _ptzController.IsDeviceStarted)
	            {
		            _patrollingController.StopAndMoveToEndPosition();
	            }
            }
			else if (state == SessionState.Paused)
			{
				// Resume is told whether another request moved the camera while paused.
				_patrollingController.ResumePatrolling(_hasDeviceBeenMoved);
			}
			else if (state == SessionState.Stopped && _ptzController.IsDeviceStarted)
			{
				_patrollingController.StartPatrolling();
			}
		}

		/// <summary>
		/// Stop the session.
		/// </summary>
		internal override void Stop()
		{
			// Patrolling is stopped before the state changes so the controller never sees a
			// stopped session still patrolling.
			_patrollingController.StopPatrolling();
			base.Stop();
		}

		/// <summary>
		/// Pause the session.
		/// </summary>
		internal override void Pause()
		{
			// The paused state is set last; base.Pause throws if not running, but only after
			// patrolling was already paused.
			_patrollingController.PausePatrolling();
            _hasDeviceBeenMoved = false;
            base.Pause();
		}

        /// <summary>
        /// Device was started.
        /// </summary>
        internal override void OnDeviceStarted()
        {
			// A stopping session must not restart patrolling when its device comes up.
			if (IsRunning && !_isStopping)
			{
				_patrollingController.StartPatrolling();
			}
        }
		#endregion

        internal void ExternalStopAndMoveToEndPosition()
        {
			// Repeated calls are ignored once a stop is under way.
			if (IsStopped || _isStopping)
			{
				return;
			}

            _isStopping = true;

			// A paused session only gets the flag; the end move then happens in Start when it
			// resumes.
			if (IsRunning)
			{
				if (_ptzController.IsDeviceStarted)
				{
					_patrollingController.StopAndMoveToEndPosition();
				}
				else
				{
					// If session is paused or starting the device has been stopped, just call end position 
					// (patrolling will not be stopped since it isnt running).
					OnEndPositionReached();
				}
			}
        }

		internal void OnEndPositionReached()
		{
			// Guid.Empty marks an expiry not raised by a scheduled task.
			_ptzController.OnSessionExpired(Guid.Empty, this);
		}

		/// <summary>
		/// Set the session in a paused state. If IsReady = false, the session is no longer the first sessions in the sorted list and it can not patrol.
		/// </summary>
		internal void ExternalPause()
		{
			_isReady = false;
		}

		/// <summary>
		/// Set the session in a resume state. If IsReady = true, the session is the first session in the sorted list and it can patrol.
		/// </summary>
		internal void ExternalResume()
		{
			_isReady = true;
		}

        /// <summary>
        /// Device has been moved, e.g. by a go to preset or move absolute request.
        /// </summary>
        internal void OnDeviceMoved()
        {
            _hasDeviceBeenMoved = true;
        }

		/// <summary>
		/// Signal that the patrolling schema (profile) was updated.
		/// </summary>
		/// <param name="schema">Schedule.</param>
		internal void SignalUpdateSchema(PatrollingSchema schema)
		{
			// Schemas for other profiles are ignored.
			if (schema.Id == _patrollingController.ProfileId)
			{
				// Patrolling is stopped around the swap so it never runs half on the old schema.
				if (IsRunning && _ptzController.IsDeviceStarted)
				{
					_patrollingController.StopPatrolling();
				}

				_patrollingController.SetSchema(schema);

				if (IsRunning && _ptzController.IsDeviceStarted)
				{
					_patrollingController.StartPatrolling();
				}
			}
		}

		/// <summary>
		/// Signal that the patrolling schema (profile) was deleted.
		/// </summary>
		/// <param name="schemaId">Profile id.</param>
		internal void SignalDeleteSchema(Guid schemaId)
		{
			if (schemaId == _patrollingController.ProfileId)
			{
				// Expiry happens even for a paused or stopped session whenever its profile is
				// deleted.
				_patrollingController.StopPatrolling();
				_ptzController.OnSessionExpired(Guid.Empty, this);
			}
		}

		/// <summary>
		/// The reached end position task.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		internal void ControllerDoReachedEndPositionTask(Guid taskId)
		{
			_patrollingController.DoReachedEndPositionTask(taskId);
		}
	}

	/// <summary>
	/// Normal PTZ patrolling session used for patrolling schemas (profiles).
	/// </summary>
	internal sealed class PtzPatrollingSession : PtzPatrollingSessionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzPatrollingSession"/> class.
		/// </summary>
		/// <param name="ptzController">Controller.</param>
		/// <param name="priority">Priority.</param>
		/// <param name="profile">Patrolling schema (profile).</param>
		internal PtzPatrollingSession(IPtzController ptzController, int priority, PatrollingSchema profile) : base(ptzController, priority, profile)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzPatrollingSession"/> class.
        /// </summary>
        /// <param name="ptzController">Controller.</param>
        /// <param name="patrollingController">Patrolling controller.</param>
        /// <param name="priority">Priority.</param>
        internal PtzPatrollingSession(IPtzController ptzController, IPatrollingController patrollingController, int priority) : base(ptzController, priority, patrollingController)
        {
        }

        #region PtzSessionBase overrides
		/// <summary>
		/// Gets a value indicating whether this instance should be created again if expired.
		/// </summary>
		/// <value><c>true</c> if keep alive; otherwise, <c>false</c>.</value>
		internal override bool KeepAlive
		{
			get
			{
				return true;
			}
		}
        #endregion
	}

	/// <summary>
	/// Manual/Locked PTZ patrolling session used when a user starts a patrolling schema (profile) manually or requests a "lock".
	/// The "lock" will give the session maxInt priority.
	/// </summary>
	internal sealed class PtzManualPatrollingSession : PtzPatrollingSessionBase, IPtzManualSession
	{
		private bool _newSession;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzManualPatrollingSession"/> class.
		/// </summary>
		/// <param name="ptzController">Controller.</param>
		/// <param name="anonymous">True if anonymous.</param>
		/// <param name="priority">Priority.</param>
		/// <param name="profile">Patrolling schema (profile).</param>
		/// <param name="identity">User.</param>
		/// <param name="newSession">True if session has not been used (each identity only has one session).</param>
		/// <param name="isLocked">True if session is locked (getting reserved priority).</param>
		/// <param name="expireTime">Lock expire time.</param>
		internal PtzManualPatrollingSession(IPtzController ptzController, bool anonymous, int priority, PatrollingSchema profile, Identity identity, bool newSession, bool isLocked, TimeSpan expireTime) : base(ptzController, priority, profile)
		{
			if (identity == null)
			{
				throw new ArgumentNullException("identity");
			}
			Identity = identity;
			IsAnonymous = anonymous;
			IsLocked = isLocked;
			IsPaused = false;
			_newSession = newSession;
			ExpireTime = expireTime; 
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzManualPatrollingSession"/> class.
        /// </summary>
        /// <param name="ptzController">Controller.</param>
        /// <param name="patrollingController">Patrolling Controller</param>
        /// <param name="anonymous">True if anonymous.</param>
        /// <param name="priority">Priority.</param>
        /// <param name="identity">User.</param>
        /// <param name="newSession">True if session has not been used (each identity only has one session).</param>
       internal PtzManualPatrollingSession(IPtzController ptzController, IPatrollingController patrollingController, bool anonymous, int priority, Identity identity, bool newSession) : base(ptzController, priority, patrollingController)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity");
            }
            Identity = identity;
            IsAnonymous = anonymous;
            IsLocked = false;
            IsPaused = false;
            _newSession = newSession;
        }

		#region PtzPatrollingSessionBase overrides
		/// <summary>
		/// Start the session.
		/// </summary>
		internal override void Start()
		{
			base.Start();
			// The provider is notified only on the first start of a session for an identity.
			if (Identity != null && _newSession)
			{
				_ptzController.PtzProvider.OnManualSessionStart(_ptzController.DeviceId);
			}
			// Only a locked session with a positive time schedules expiry; when it fires the lock
			// is dropped but the session stays.
			if (IsLocked && ExpireTime > TimeSpan.Zero)
			{
				_ptzController.Scheduler.ScheduleTask(new SessionExpiredTask(this), ExpireTime);
			}
		}

		/// <summary>
		/// Called before executing a request.
		/// </summary>
		/// <param name="request">Request to be executed.</param>
		/// <returns>True if request is allowed, false otherwise.</returns>
		internal override bool OnBeforeExecuteRequest(PtzRequestBase request)
		{
			// Always allowed while locked, otherwise the session must be running.
			return (IsLocked || base.OnBeforeExecuteRequest(request));
		}

		/// <summary>
		/// Called when the session has expired.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		/// <returns>True if expiration is allowed, false otherwise.</returns>
		internal override bool OnBeforeSessionExpired(Guid taskId)
		{
			if (IsLocked)
			{
				// The lock has expired, so just unlock.
				IsLocked = false;
				// Returning false keeps the session alive at its normal priority.
				return false;
			}
			return base.OnBeforeSessionExpired(taskId);
		}
		#endregion
		#region ISession Members
		/// <summary>
		/// Gets the user.
		/// </summary>
		public Identity Identity { get; private set; }

		/// <summary>
		/// Gets time before session is expired.
		/// </summary>
		public TimeSpan ExpireTime { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is locked (has reserved id).
		/// </summary>
		public bool IsLocked { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is anonymous.
		/// </summary>
		public bool IsAnonymous { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this patrolling session is paused.
		/// </summary>
		public bool IsPaused { get; private set; }

		/// <summary>
		/// Gets the priority.
		/// </summary>
		internal override int Priority 
		{ 
			get
			{
				if (IsLocked)
				{
					// Locked sessions take the highest possible priority, tying with a locked
					// manual session.
					return int.MaxValue;
				}
				return base.Priority;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this session should be created again if expired.
		/// </summary>
		internal override bool KeepAlive
		{
			get
			{
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Manual PTZ session used when for example center on , zoom, move home, etc. is called.
	/// </summary>
	internal sealed class PtzManualSession : PtzSessionBase, IPtzManualSession
	{
		private bool _newSession;
		private TimeSpan _expireTime;
		private Guid _expireTaskId = Guid.Empty;
		private int _numberOfRequests;

		/// <summary>
		/// Constant defining the reserved priority.
		/// </summary>
		public const int ReservedPriority = int.MaxValue;
 
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzManualSession"/> class.
		/// </summary>
		/// <param name="ptzController">Controller.</param>
		/// <param name="priority">Priority.</param>
		/// <param name="locked">Session has reserved priority.</param>
		/// <param name="anonymous">True if anonymous.</param>
		/// <param name="paused">True if paused.</param>
		/// <param name="expireTime">Time before session expires.</param>
		/// <param name="identity">User (null for anonymous).</param>
		/// <param name="newSession">True if session has not been used (each identity only has one session).</param>
		internal PtzManualSession(IPtzController ptzController, int priority, bool locked, bool anonymous, bool paused, TimeSpan expireTime, Identity identity, bool newSession) : base(ptzController, priority)
		{
			// Zero or negative expire time means the session never expires by itself.
			_expireTime = expireTime;
			Identity = identity;
			IsAnonymous = anonymous;
			IsLocked = locked;
			IsPaused = paused;
			_newSession = newSession;
		}

		#region ISession Members
		/// <summary>
		/// Gets the user (null for anonymous).
		/// </summary>
		public Identity Identity { get; private set; }

		/// <summary>
		/// Gets time before session is expired.
		/// </summary>
		public TimeSpan ExpireTime
		{
			get { return _expireTime; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is locked (has reserved id).
		/// </summary>
		public bool IsLocked { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is anonymous.
		/// </summary>
		public bool IsAnonymous { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is paused.
		/// </summary>
		public bool IsPaused { get; private set; }
		#endregion
		#region PtzSessionBase override
		/// <summary>
		/// Gets a value indicating whether this instance is ready.
		/// </summary>
		internal override bool IsReady
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance should be created again if expired.
		/// </summary>
		internal override bool KeepAlive
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the priority (reserved priority when locked).
		/// </summary>
		internal override int Priority
		{
			get
			{
				if (IsLocked)
				{
					return ReservedPriority;
				}
				return base.Priority;
			}
		}

		/// <summary>
		/// Start the session.
		/// </summary>
		internal override void Start()
		{
			base.Start();
			if (Identity != null && _newSession)
			{
				_ptzController.PtzProvider.OnManualSessionStart(_ptzController.DeviceId);
			}
			if (_expireTime > TimeSpan.Zero)
			{
				// The task id is kept so only this task may expire the session.
				_expireTaskId = _ptzController.Scheduler.ScheduleTask(new SessionExpiredTask(this), _expireTime);
			}
		}

		/// <summary>
		/// Stop the session.
		/// </summary>
		internal override void Stop()
		{
			base.Stop();
			if (Identity != null)
			{
				// Priority is read after Stop, so a locked session still reports the reserved
				// value.
				_ptzController.PtzProvider.OnManualSessionStopping(_ptzController.DeviceId, Priority);
			}
			if (_expireTaskId != Guid.Empty)
			{
				_ptzController.Scheduler.CancelTask(_expireTaskId);
				_expireTaskId = Guid.Empty;
			}
		}

		/// <summary>
		/// Called when the session has expired.
		/// </summary>
		/// <param name="taskId">Task id.</param>
		/// <returns>True if expiration is allowed, false otherwise.</returns>
		internal override bool OnBeforeSessionExpired(Guid taskId)
		{
			if (base.OnBeforeSessionExpired(taskId) == false)
			{
				return false;
			}
			// A task rescheduled by later requests leaves the old one firing with a stale id,
			// which is ignored here.
			if (taskId != _expireTaskId)
			{
				// Old task, do not go to home position.
				return false;
			}
			_expireTaskId = Guid.Empty;
			return true;
		}

		/// <summary>
		/// Called before executing a request.
		/// </summary>
		/// <param name="request">Request to be executed.</param>
		/// <returns>True if request is allowed, false otherwise.</returns>
		internal override bool OnBeforeExecuteRequest(PtzRequestBase request)
		{
			// Throws if the session is not running, so the counters below only change for accepted
			// requests.
			base.OnBeforeExecuteRequest(request);
			// The first request keeps the expiry scheduled at Start; each later one restarts it,
			// e.g. 30 s expiry and requests at 0 s and 20 s expire at 50 s.
			if (_numberOfRequests > 0 && _expireTaskId != Guid.Empty)
			{
				_ptzController.Scheduler.CancelTask(_expireTaskId);
				_expireTaskId = _ptzController.Scheduler.ScheduleTask(new SessionExpiredTask(this), _expireTime);
			}
			_numberOfRequests++;
			return true;
		}
		#endregion
	}
}
