/*
 * Arbitrates pan-tilt-zoom control of one camera among competing sessions and forwards the winning
 * session's requests to a single worker thread that drives the device. Sessions of every kind
 * (default, manual, reserved, system patrolling and manual patrolling) sit in one sorted list
 * guarded by _sessionLock, and DoSessionChange makes the last ready entry in that order the active
 * one. Callers' requests first pass priority, ownership and lock checks against the active session
 * and are then queued. The background thread dequeues and executes them against the IDevice, which
 * is set through OnDeviceStarted. Stop, or OnDeviceStopped, tears the sessions down, and Stop also
 * ends the worker thread.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using IScheduler = VideoOS.Common.Interfaces.Scheduler.IScheduler;
using ISchedulable = VideoOS.Common.Interfaces.Scheduler.ISchedulable;
using VideoOS.Common.ServerLog;
using VideoOS.Management.Common;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class PtzController : IPtzController
    {
        /// <summary>
        /// Upper bound on pending requests in _ptzRequestQueue. ExecuteSessionPtzRequest drains the
        /// queue down to this size minus one before it enqueues, so with a value of 1 a new request
        /// always replaces any request still waiting.
        /// </summary>
        private readonly int
            MAXPtzREQUESTQUEUESIZE = 1; //within the same second (sessions will always have different Timestamps)

        private volatile bool _ptzRequestThreadStop;

        /// <summary>
        /// With zero ticks, PtzRequestInfo is built without a completion event, so
        /// WaitForCompletion returns true at once and ExecuteSessionPtzRequest returns as soon as
        /// the request is queued.
        /// </summary>
        private readonly TimeSpan
            _requestTimeout = TimeSpan.Zero; //ptz requests will run async and will only block se session from executing another ptz request if its still executing.

        /// <summary>
        /// Receives the audit entries written when a new session is granted or a session is
        /// force-released, next to the entries sent to RecorderLogManager.
        /// </summary>
        private readonly ILocalizedLogger _auditAndSystemLogger;

        private IPtzProvider _ptzProvider;
        private IScheduler _scheduler;
        private Microsoft.Extensions.Logging.ILogger _logger;
        private Guid _deviceId;
        /// <summary>
        /// Set by OnDeviceStarted or the Device setter. While it is null, IsDeviceStarted is false
        /// and IsDeviceConnectionBroken is true, so requests are neither queued nor executed.
        /// </summary>
        private IDevice _device;
        /// <summary>
        /// The single session whose requests are accepted. Only DoSessionChange assigns it a
        /// session, and RemoveSession and Stop clear it.
        /// </summary>
        private PtzSessionBase _activeSession;
        /// <summary>
        /// The system patrolling session from StartPatrolling. It is tracked even while another
        /// session is active, so that it can be paused, resumed, updated and told about device
        /// movement.
        /// </summary>
        private PtzPatrollingSession _patrollingSession;
        private Thread _ptzRequestThread;
        /// <summary>
        /// Starts true but is only meaningful with a device: IsDeviceStarted also requires _device
        /// to be non-null.
        /// </summary>
        private bool _isDeviceStarted = true;
        /// <summary>
        /// Guards _sessions, _activeSession and _patrollingSession. Monitor locks are reentrant, so
        /// the helpers that lock it again can be called from code that already holds it.
        /// </summary>
        private object _sessionLock = new object();
        /// <summary>
        /// Kept sorted by SessionComparer after every insert. DoSessionChange scans it from the
        /// end, so the ready session that sorts last becomes active.
        /// </summary>
        private ArrayList _sessions = new ArrayList();
        /// <summary>
        /// Also used as the monitor that producers pulse and the worker thread waits on.
        /// </summary>
        private Queue _ptzRequestQueue = new Queue();

        /// <summary>
        /// Builds the controller with a default session already active. The worker thread is
        /// started first. Because _device is still null here, the MoveStop request that
        /// DoSessionChange issues for the new active session is not queued.
        /// </summary>
        internal PtzController(ILocalizedLogger auditAndSystemLogger, IPtzProvider ptzProvider, Guid deviceId)
        {
            // Only the audit logger is null-checked. A null ptzProvider fails on the next lines
            // when its Scheduler and Logger are read.
            _auditAndSystemLogger = auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
            _deviceId = deviceId;
            _ptzProvider = ptzProvider;
            _scheduler = ptzProvider.Scheduler;
            _logger = _ptzProvider.Logger;
            StartPtzExecution();
            AddSession(new PtzDefaultSession(this));
            DoSessionChange();
        }

        public IPtzProvider PtzProvider => _ptzProvider;

        public IScheduler Scheduler => _scheduler;

        public Guid DeviceId => _deviceId;

        public IDevice Device
        {
            get => _device;
            set => _device = value;
        }

        /// <summary>
        /// True only when a device has been supplied and the last notification was a start. Every
        /// request path checks it before queueing or executing.
        /// </summary>
        public bool IsDeviceStarted
        {
            get => _device != null && _isDeviceStarted;
            set => _isDeviceStarted = value;
        }

        /// <summary>
        /// A missing device counts as a broken connection, so request entry points reject calls
        /// before the first OnDeviceStarted.
        /// </summary>
        internal bool IsDeviceConnectionBroken
        {
            get
            {
                if (_device == null)
                {
                    return true;
                }

                return _device.IsConnectionBroken;
            }
        }

        /// <summary>
        /// Empties the session list and stops the active session, then ends the worker thread.
        /// </summary>
        public void Stop()
        {
            //Resume sessions and stop the thread
            lock (_sessionLock)
            {
                //Do not dispose sessions here, let Driver take care of it.
                PtzSessionBase oldActiveSession = null;
                // Only the active session is stopped here. The other sessions are dropped from the
                // list without RemoveSession, so their Stop is not called by this controller.
                _sessions.Clear();
                if (_activeSession != null)
                {
                    oldActiveSession = _activeSession;
                    _activeSession = null;
                }

                if (oldActiveSession != null)
                {
                    oldActiveSession.Stop();
                }
            }

            // Runs after leaving _sessionLock. The Join inside waits for the worker thread to
            // finish its current request, and other callers of _sessionLock are not held during
            // that wait.
            StopPtzExecution();
        }

        /// <summary>
        /// Attaches the device and re-runs session selection, then notifies the active session. A
        /// null device leaves the controller not started and skips both steps.
        /// </summary>
        public void OnDeviceStarted(IDevice device)
        {
            lock (_sessionLock)
            {
                _device = device;
                _isDeviceStarted = true;
                if (_device == null)
                {
                    return;
                }

                DoSessionChange();
                // Assumes DoSessionChange left an active session. After construction or
                // OnDeviceStopped the list contains at least a default session.
                _activeSession.OnDeviceStarted();
            }
        }

        /// <summary>
        /// Marks the device stopped and resets the session list to a single fresh default session,
        /// discarding every manual, reserved and patrolling session.
        /// </summary>
        public void OnDeviceStopped()
        {
            lock (_sessionLock)
            {
                _isDeviceStarted = false;
                //Remove all sessions except default session
                while (_sessions.Count > 0)
                {
                    // RemoveSession removes the entry it is given, so taking index 0 repeatedly
                    // empties the list. It also stops each session and clears _activeSession and
                    // _patrollingSession when they match.
                    RemoveSession(_sessions[0] as PtzSessionBase);
                }

                AddSession(new PtzDefaultSession(this));
                DoSessionChange();
            }
        }

        /// <summary>
        /// Called when a session's expiry task fires. The session decides through
        /// OnBeforeSessionExpired whether it really ends. Only then is it removed and another ready
        /// session promoted.
        /// </summary>
        public void OnSessionExpired(Guid taskId, PtzSessionBase session)
        {
            lock (_sessionLock)
            {
                if (session.OnBeforeSessionExpired(taskId))
                {
                    RemoveSession(session);
                    DoSessionChange();
                }
            }
        }

        /// <summary>
        /// Takes an ordinary ptz request from the user or from IPtzProvider. It will be handled as a manual ptz request
        /// which will keep an eventual patrolling profile alive if the user has existing rights while the request is performed
        /// resulting in a request to move the camera away from the patrolling position as if the request was performed internally in
        /// the recording server.
        /// </summary>
        /// <param name="request">Ptz request, for example MoveStopPtzRequest</param>
        /// <param name="identity">Identity of the user (null if from the legacy IPtzProvider)</param>
        /// <param name="ipAddress">IP of the user/remoting parters</param>
        public void ExecutePtzRequest(PtzRequestBase request, Identity identity, string ipAddress)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The device must be both started and connected. Otherwise the caller gets
            // DeviceNotStarted before any session state is touched.
            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device not ready, device Id =" + _deviceId.ToString(),
                    PtzErrorDetail.DeviceNotStarted);
            }

            // Passing true lets a request with higher priority open a new manual session. A
            // request that fails the priority or lock rules throws from here instead.
            PtzSessionBase session = FindOrCreateManualSession(request.Priority, identity, ipAddress, true);

            if (session != null)
            {
                ExecuteSessionPtzRequest(session, request, _requestTimeout);
            }
        }

        /// <summary>
        /// Executes a move stop request only within an existing manual session of the user; no new manual session is created.
        /// The request is ignored while a manual patrolling session is active, and it is never executed on a patrolling session.
        /// </summary>
        /// <param name="request">MoveStopPtzRequest</param>
        /// <param name="identity">Identity of the user</param>
        /// <param name="ipAddress">IP of remote peers</param>
        public void ExecutePtzMoveStopRequestIfOwnSession(MoveStopPtzRequest request, Identity identity, string ipAddress)
        {
            //Ignore this command if there's a patrolling schema running
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device not ready, device Id =" + _deviceId.ToString(),
                    PtzErrorDetail.DeviceNotStarted);
            }

            // A move-stop from the client is ignored while the active session is a manual
            // patrolling one, so it cannot interrupt the patrol.
            if (_activeSession != null && _activeSession.GetType() == typeof(PtzManualPatrollingSession))
            {
                return;
            }

            //Do not create a manual session if one doesn't exist.
            PtzSessionBase session = FindOrCreateManualSession(request.Priority, identity, ipAddress, false);
            // Since createSession is false, null means the caller has no session it may use. A
            // patrolling session is excluded even when it is returned.
            if (session != null && session is PtzPatrollingSession == false)
            {
                ExecuteSessionPtzRequest(session, request, _requestTimeout);
            }
        }

        // This function returns:
        //        - a ManualSession
        //       or
        //        - a ManualPatrolling session
        private PtzSessionBase FindOrCreateManualSession(int priority, Identity identity, string ipAddress,
            bool createSession)
        {
            // Decides, under _sessionLock, which session a manual request runs in. It either
            // reuses the active session, turns an active manual patrol into a manual session for
            // its owner, creates a new manual session, or throws.
            PtzSessionBase reportSession = null;
            lock (_sessionLock)
            {
                if (_activeSession == null)
                {
                    throw new PtzException("Request rejected, no active session.", PtzErrorDetail.PtzSessionFailing);
                }

                IPtzManualSession activeManualSession = _activeSession as IPtzManualSession;
                // Two sessions count as the same user only when both identities exist and their
                // Sids match ignoring case. Two anonymous (null) identities are never the same
                // user here.
                bool hasSameUserSession = activeManualSession != null &&
                                          activeManualSession.Identity != null && identity != null &&
                                          string.Equals(activeManualSession.Identity.Sid, identity.Sid,
                                              StringComparison.OrdinalIgnoreCase);

                // 1. There's an active manual session from the current user, the active session is locked and its not the manual patrolling
                if (hasSameUserSession && activeManualSession.IsLocked &&
                    _activeSession.GetType() == typeof(PtzManualSession))
                {
                    reportSession = _activeSession;
                }
                // 2. The active manual session is locked by another user
                else if (activeManualSession != null && hasSameUserSession == false && activeManualSession.IsLocked)
                {
                    throw new PtzException("Request rejected, current active ptz session is exclusive",
                        PtzErrorDetail.ExclusivePTZLock);
                }

                if (reportSession == null)
                {
                    // Priorities are compared as plain integers. For example, with an active
                    // priority of 3, a request at 2 from another user is rejected, a request at 3
                    // goes to the equal-priority branch, and a request at 5 reaches the creation
                    // branch.
                    if (priority < _activeSession.Priority && !hasSameUserSession)
                    {
                        if (_activeSession is PtzPatrollingSession)
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" +
                                priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current patrolling priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.UserLittlePtzRight);
                        }
                        else
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" +
                                priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.DeviceAlreadyInUsePan);
                        }
                    }
                    else if (priority == _activeSession.Priority || hasSameUserSession)
                    {
                        if (activeManualSession != null)
                        {
                            // Both identities null means an ownerless manual session at the same
                            // priority. The request simply joins it.
                            if (activeManualSession.Identity == null && identity == null)
                            {
                                reportSession = _activeSession;
                            }
                            else if (hasSameUserSession)
                            {
                                //Only resume patrolling session if it was manually created
                                //and only when the new request comes from the same ptz session as the active
                                if (_activeSession.GetType() == typeof(PtzManualPatrollingSession))
                                {
                                    PtzManualPatrollingSession oldManualPatrollingSession =
                                        _activeSession as PtzManualPatrollingSession;

                                    // The manual session that replaces the patrol inherits the
                                    // patrol's lock. A locked patrol yields a reserved session
                                    // with the reserved timeout; otherwise the manual session
                                    // timeout is used.
                                    TimeSpan expireTime = TimeSpan.Zero;
                                    if (oldManualPatrollingSession.IsLocked)
                                    {
                                        expireTime = TimeSpan.FromSeconds(Recorder.Instance.ConfigurationDatasetHolder
                                            .FindReservedPtzSessionTimeout(_deviceId));
                                    }
                                    else
                                    {
                                        expireTime = TimeSpan.FromSeconds(Recorder.Instance.ConfigurationDatasetHolder
                                            .FindManualPtzSessionTimeout(_deviceId));
                                    }

                                    bool isAnonymous =
                                        Recorder.Instance.SecurityProvider.IsAnonymousUser(identity);
                                    reportSession = new PtzManualSession(this,
                                        priority,
                                        oldManualPatrollingSession.IsLocked,
                                        isAnonymous,
                                        false,
                                        expireTime,
                                        identity,
                                        !hasSameUserSession);

                                    // Clearing the lock on the patrol hands the reservation to the
                                    // new manual session. RemoveSession then stops the patrol and
                                    // clears _activeSession before both are added back.
                                    oldManualPatrollingSession.IsLocked = false;
                                    RemoveSession(_activeSession);

                                    //Preserve this manual patrolling session but let the new one take over
                                    AddSession(reportSession);
                                    // The patrol is put back in the list so DoSessionChange can
                                    // pick it again when the new manual session expires or is
                                    // released.
                                    AddSession(oldManualPatrollingSession);
                                    DoSessionChange(identity, ipAddress);
                                }
                                else
                                {
                                    reportSession = _activeSession;
                                }
                            }
                        }

                        // Still null at equal priority means the active session belongs to someone
                        // else or is a system session, so the request is refused.
                        if (reportSession == null)
                        {
                            if (_activeSession is PtzPatrollingSession)
                            {
                                throw new PtzException(
                                    "Request rejected, request priority (" +
                                    priority.ToString(CultureInfo.InvariantCulture) +
                                    ") equal to current patrolling priority (" +
                                    _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                    PtzErrorDetail.UserLittlePtzRight);
                            }
                            else
                            {
                                throw new PtzException(
                                    "Request rejected, request priority (" +
                                    priority.ToString(CultureInfo.InvariantCulture) +
                                    ") equal to current priority (" +
                                    _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                    PtzErrorDetail.DeviceAlreadyInUsePan);
                            }
                        }
                    }
                    else if ((priority > _activeSession.Priority || _activeSession.GetType() != typeof(PtzManualSession))
                             && createSession)
                    {
                        TimeSpan expireTime =
                            TimeSpan.FromSeconds(Recorder.Instance.ConfigurationDatasetHolder
                                .FindManualPtzSessionTimeout(_deviceId));

                        bool isAnonymous =
                            Recorder.Instance.SecurityProvider.IsAnonymousUser(identity);

                        reportSession = new PtzManualSession(this, priority, false,
                            isAnonymous,
                            false,
                            expireTime, identity,
                            !hasSameUserSession);
                        AddSession(reportSession);
                        // Switching sessions issues a MoveStop on the new manual session and
                        // writes an audit entry for the caller.
                        DoSessionChange(identity, ipAddress);
                    }
                }
            }

            return reportSession;
        }

        /// <summary>
        /// Opens a locked (reserved) manual session for an extension caller, with the
        /// reserved-session timeout. It returns false rather than throwing when the device is not
        /// started, there is no active session, or the active manual session is already locked.
        /// </summary>
        public bool CreateManualSessionWithLockFromExtension(int priority, Identity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }

            // Zero passes this check; only negative priorities are rejected.
            if (priority < 0)
            {
                throw new ArgumentException("Priority must be positive number");
            }

            if (IsDeviceStarted == false)
            {
                return false;
            }

            lock (_sessionLock)
            {
                if (_activeSession == null)
                {
                    return false;
                }

                IPtzManualSession manualSession = _activeSession as IPtzManualSession;

                bool hasSameUserSession = manualSession != null && manualSession.Identity != null && identity != null &&
                                          string.Equals(manualSession.Identity.Sid, identity.Sid,
                                              StringComparison.OrdinalIgnoreCase);
                // Any locked manual session blocks the call, including one owned by the same
                // identity. The requested priority is not compared with the active session's.
                if (manualSession != null && manualSession.IsLocked)
                {
                    return false;
                }

                TimeSpan expireTime =
                    TimeSpan.FromSeconds(
                        Recorder.Instance.ConfigurationDatasetHolder.FindReservedPtzSessionTimeout(_deviceId));
                bool isAnonymous =
                    Recorder.Instance.SecurityProvider.IsAnonymousUser(identity);
                PtzManualSession session = new PtzManualSession(this,
                    priority,
                    true,
                    isAnonymous,
                    false,
                    expireTime, identity,
                    !hasSameUserSession);

                AddSession(session);
                // The new locked session becomes active only if the comparer places it last among
                // ready sessions. The method returns true regardless.
                DoSessionChange(identity, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Removes the active session only if it is a locked manual session whose owner's Sid
        /// matches the caller's. It returns false in every other case without throwing.
        /// </summary>
        public bool ReleaseLockedSessionFromExtension(Identity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }

            bool success = false;
            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                if (manualSession != null && manualSession.IsLocked && manualSession.Identity != null &&
                    string.Equals(manualSession.Identity.Sid, identity.Sid, StringComparison.OrdinalIgnoreCase))
                {
                    RemoveSession(_activeSession);
                    DoSessionChange();
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Same as ReleaseLockedSessionFromExtension but without the owner check: any locked active
        /// manual session is removed.
        /// </summary>
        public bool ForceReleaseLockedSessionFromExtension()
        {
            bool success = false;
            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                if (manualSession != null && manualSession.IsLocked)
                {
                    RemoveSession(_activeSession);
                    DoSessionChange();
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Insert then sort keeps the list ordered by SessionComparer. Because DoSessionChange
        /// scans from the end, where a session lands after sorting decides whether it can become
        /// active.
        /// </summary>
        private void AddSession(PtzSessionBase session)
        {
            lock (_sessionLock)
            {
                _sessions.Insert(0, session);
                _sessions.Sort(new SessionComparer());
            }
        }

        /// <summary>
        /// Stops the session and drops every reference to it. It does not choose a successor, so
        /// callers that remove the active session follow up with DoSessionChange.
        /// </summary>
        private void RemoveSession(PtzSessionBase session)
        {
            lock (_sessionLock)
            {
                session.Stop();
                _sessions.Remove(session);
                if (session == _activeSession)
                {
                    _activeSession = null;
                }

                if (session == _patrollingSession)
                {
                    _patrollingSession = null;
                }
            }
        }

        // Will try to change active session.
        // Returns true if session was changed
        private bool DoSessionChange()
        {
            return DoSessionChange(null, string.Empty);
        }

        /// <summary>
        /// Callers hold _sessionLock except the constructor. Returns true when a new session became
        /// active. identity and ipAddress are only used for the audit entry.
        /// </summary>
        private bool DoSessionChange(Identity identity, string ipAddress)
        {
            PtzSessionBase newSession = null;
            // Walks from the last index down, so the first ready session found is the one
            // SessionComparer ordered last.
            for (int i = _sessions.Count - 1; i >= 0; i--)
            {
                PtzSessionBase session = _sessions[i] as PtzSessionBase;
                if (session.IsReady)
                {
                    newSession = session;
                    break;
                }
            }

            if (newSession == _activeSession)
            {
                return false;
            }

            // The outgoing session is paused if it asks to be kept alive, so it can resume later.
            // Otherwise it is removed for good.
            if (_activeSession != null)
            {
                if (_activeSession.KeepAlive)
                {
                    _activeSession.Pause();
                }
                else
                {
                    RemoveSession(_activeSession);
                }
            }

            if (newSession != null)
            {
                // _activeSession is assigned before the MoveStop is sent because
                // ExecuteSessionPtzRequest rejects requests from any session that is not the
                // active one.
                _activeSession = newSession;
                _activeSession.Start();
                // kick on session
                if (_activeSession != null)
                {
                    ExecuteSessionPtzRequest(_activeSession, new MoveStopPtzRequest(_activeSession.Priority),
                        _requestTimeout);
                }

                LogEntryAudit auditLogEntry;
                // A change with no identity to a priority-0 session produces no audit entry. With
                // no identity and any other priority the entry is attributed to the system user.
                if (identity == null && newSession.Priority == 0)
                {
                    return true;
                }
                else if (identity == null)
                {
                    auditLogEntry = LogEntryAuditFactory.AuditPtzNewSessionGranted(_deviceId,
                        _device.Name,
                        Recorder.Instance.DisplayName,
                        Properties.Resources.SystemUser,
                        Properties.Resources.SystemUser,
                        ipAddress);

                    _auditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionGranted,
                        _deviceId,
                        _device.Name,
                        Recorder.Instance.DisplayName,
                        ResourceType.Camera,
                        SourceType.Device,
                        ipAddress,
                        Properties.Resources.SystemUser,
                        AuditType.User,
                        AccessGranted.Granted,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditPtzNewSessionGranted,
                        Properties.Resources.SystemUser);
                }
                else
                {
                    auditLogEntry =
                        LogEntryAuditFactory.AuditPtzNewSessionGranted(_deviceId, _device.Name,
                            Recorder.Instance.DisplayName,
                            identity.DisplayName, identity.DomainAccountName, ipAddress);

                    _auditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionGranted,
                        _deviceId,
                        _device.Name,
                        Recorder.Instance.DisplayName,
                        ResourceType.Camera,
                        SourceType.Device,
                        ipAddress,
                        identity.DomainAccountName,
                        AuditType.User,
                        AccessGranted.Granted,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditPtzNewSessionGranted,
                        identity.DisplayName);
                }

                RecorderLogManager.Instance.AddLogEntry(auditLogEntry);
                return true;
            }
            else
            {
                //no session
                return false;
            }
        }

        /// <summary>
        /// Validates and queues one request for the device. The session check and
        /// OnBeforeExecuteRequest run under _sessionLock; queueing and waiting happen outside it so
        /// other callers are not blocked meanwhile.
        /// </summary>
        public void ExecuteSessionPtzRequest(PtzSessionBase session, PtzRequestBase request, TimeSpan timeout)
        {
            bool doExecute = false;
            lock (_sessionLock)
            {
                if (_activeSession == null)
                {
                    throw new PtzException("Cannot perform session request without an active session.",
                        PtzErrorDetail.PtzSessionFailing);
                }

                if (session != _activeSession)
                {
                    throw new PtzException("Cannot perform session request on non-active session.",
                        PtzErrorDetail.PtzTokenInvalid);
                }

                // The session may veto execution, in which case nothing is queued and the method
                // returns silently.
                doExecute = session.OnBeforeExecuteRequest(request);
                if (_patrollingSession != null)
                {
                    _patrollingSession
                        .OnDeviceMoved(); //build in delay to avoid patrolling profile to move camera when user wants a snapshot
                }
            }

            if (doExecute)
            {
                try
                {
                    // With the device not started, the request is neither queued nor executed, yet
                    // the debug line below still reports it as executed.
                    if (IsDeviceStarted)
                    {
                        ArrayList requestToRemove = null;
                        PtzRequestInfo info = new PtzRequestInfo(request, (timeout.Ticks > 0));
                        lock (_ptzRequestQueue)
                        {
                            // With MAXPtzREQUESTQUEUESIZE of 1 this fires whenever any request is
                            // still pending. For example, if a pan is waiting and a zoom arrives,
                            // the pan is dequeued and skipped and only the zoom remains.
                            if (_ptzRequestQueue.Count > MAXPtzREQUESTQUEUESIZE - 1) //avoid too many requests
                            {
                                requestToRemove = new ArrayList();
                                while (_ptzRequestQueue.Count > MAXPtzREQUESTQUEUESIZE - 1)
                                {
                                    requestToRemove.Add(_ptzRequestQueue.Dequeue());
                                }
                            }

                            _ptzRequestQueue.Enqueue(info);
                            // Wakes the worker thread if it is blocked in Monitor.Wait on the
                            // queue.
                            Monitor.Pulse(_ptzRequestQueue);
                        }

                        //information outside locked area
                        if (requestToRemove != null)
                        {
                            foreach (PtzRequestInfo oldInfo in requestToRemove)
                            {
                                _logger.LogDebug("PtzController: SKIPPED  Ptz request ({Request}) on device {DeviceId}",
                                    oldInfo.PtzRequest, _deviceId);
                                // Skipped requests are completed with a SessionExpired error, so
                                // any caller waiting on them is released with an exception instead
                                // of running into its timeout.
                                oldInfo.ExecutionException = new PtzException(
                                    "Request skipped - too many requests in queue",
                                    PtzErrorDetail.SessionExpired);
                                oldInfo.SignalCompletion();
                            }
                        }

                        // With the zero default timeout there is no event and this is true at
                        // once. ExecutionException is then read before the worker has usually run,
                        // so worker failures do not reach the caller.
                        if (info.WaitForCompletion(timeout) == false)
                        {
                            throw new TimeoutException();
                        }

                        if (info.ExecutionException != null)
                        {
                            throw info.ExecutionException;
                        }
                    }

                    _logger.LogDebug("PtzController: Executed Ptz request ({Request}) on device {DeviceId}", request,
                        _deviceId);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (PtzException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new PtzException("Ptz device request failed", PtzErrorDetail.Failed, ex);
                }
            }
        }

        /// <summary>
        /// Reads a preset directly from the device, bypassing sessions and the request queue. It
        /// throws CommandNotSupported for a device without preset support.
        /// </summary>
        public PtzPreset GetPresetFromDevice(string presetKey)
        {
            if (_device.IsPresetDevice == false)
            {
                throw new PtzException("Device is not IPreset", PtzErrorDetail.CommandNotSupported);
            }

            // Locking the device object serializes this read with other code that locks the same
            // device.
            lock (_device) // the device is used by othersyncronous Ptz actions
            {
                return _device.PresetHandler.GetPreset(presetKey);
            }
        }

        /// <summary>
        /// Replaces any existing system patrolling session with one for the new profile and
        /// priority. It becomes active only if it sorts last among ready sessions.
        /// </summary>
        public void StartPatrolling(PatrollingSchema profile, int priority)
        {
            lock (_sessionLock)
            {
                if (_patrollingSession != null)
                {
                    RemoveSession(_patrollingSession);
                }

                _patrollingSession = new PtzPatrollingSession(this, priority, profile);
                AddSession(_patrollingSession);
                DoSessionChange();
            }
        }

        /// <summary>
        /// Starts a patrol owned by a user. It rejects the call when another user holds a lock or
        /// when the requested priority does not exceed the active session's, unless the caller owns
        /// the active session.
        /// </summary>
        public void StartManualPatrolling(PatrollingSchema profile, Identity identity, int priority, string ipAddress)
        {
            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device not ready, device Id =" + _deviceId.ToString(),
                    PtzErrorDetail.DeviceNotStarted);
            }

            // Read before _sessionLock is taken, so the checks below use the active session as it
            // was at this moment.
            IPtzManualSession manualSession = _activeSession as IPtzManualSession;
            //Patrolling session may be locked by other clients
            bool hasSameUserSession = manualSession != null && manualSession.Identity != null && identity != null &&
                                      string.Equals(manualSession.Identity.Sid, identity.Sid,
                                          StringComparison.OrdinalIgnoreCase);
            if (manualSession != null && manualSession.IsLocked && hasSameUserSession == false)
            {
                throw new PtzException("Request rejected, current active ptz session is exclusive",
                    PtzErrorDetail.ExclusivePTZLock);
            }

            PtzPatrollingSession systemPatrollingSession = _activeSession as PtzPatrollingSession;

            // Unlike FindOrCreateManualSession, an equal priority is also rejected here. For
            // example, a request at 3 against an active priority of 3 fails.
            if (_activeSession != null && priority <= _activeSession.Priority && hasSameUserSession == false)
            {
                if (systemPatrollingSession != null)
                {
                    throw new PtzException(
                        "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                        ") lower than current patrolling priority (" +
                        _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                        PtzErrorDetail.UserLittlePtzRight);
                }

                throw new PtzException(
                    "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                    ") lower than current priority (" +
                    _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                    PtzErrorDetail.DeviceAlreadyInUsePan);
            }

            lock (_sessionLock)
            {
                bool isAnonymous = Recorder.Instance.SecurityProvider.IsAnonymousUser(identity);
                // The new patrol is locked only if the caller's own active manual session was
                // locked, which carries an existing reservation into the patrol.
                bool isLockedSession = (manualSession != null && manualSession.IsLocked && hasSameUserSession);
                TimeSpan expireTime =
                    TimeSpan.FromSeconds(
                        Recorder.Instance.ConfigurationDatasetHolder.FindReservedPtzSessionTimeout(_deviceId));
                PtzManualPatrollingSession newPatrollingSession = new PtzManualPatrollingSession(this,
                    isAnonymous,
                    priority,
                    profile,
                    identity,
                    !hasSameUserSession,
                    isLockedSession,
                    expireTime);

                // When a manual session is active, every manual session in the list is removed
                // first. The list is walked backwards so that removals do not shift entries that
                // are still to be visited.
                if (manualSession != null)
                {
                    //Remove all manual sessions and create an audit log entry
                    int i = _sessions.Count;
                    for (i -= 1; i >= 0; i--)
                    {
                        IPtzManualSession mSession = _sessions[i] as IPtzManualSession;
                        if (mSession != null)
                        {
                            RemoveSession(_sessions[i] as PtzSessionBase);
                        }
                    }

                    // identity is dereferenced here, so this branch needs a non-null caller
                    // identity.
                    LogEntryAudit auditLogEntry =
                        LogEntryAuditFactory.AuditPtzNewSessionGranted(_deviceId, _device.Name,
                            Recorder.Instance.DisplayName,
                            identity.DisplayName, identity.DomainAccountName, ipAddress);
                    RecorderLogManager.Instance.AddLogEntry(auditLogEntry);

                    _auditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionGranted,
                        _deviceId,
                        _device.Name,
                        Recorder.Instance.DisplayName,
                        ResourceType.Camera,
                        SourceType.Device,
                        ipAddress,
                        identity.DomainAccountName,
                        AuditType.User,
                        AccessGranted.Granted,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditPtzNewSessionGranted,
                        identity.DomainAccountName);
                }

                AddSession(newPatrollingSession);
                DoSessionChange(identity, ipAddress);
            }
        }

        /// <summary>
        /// Ends a manual patrol that is either active or waiting in the list. An active, unlocked
        /// patrol with no paused system patrol is only told to move to its end position and stays
        /// in place.
        /// </summary>
        public void StopManualPatrolling(PatrollingSchema profile, Identity identity, int priority)
        {
            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device not ready, device Id =" + _deviceId.ToString(),
                    PtzErrorDetail.DeviceNotStarted);
            }

            // True only when the patrol being stopped is the active session. That decides whether
            // session selection must run again and whether the lock is converted into a
            // reservation.
            bool removeSession = true;

            PtzManualPatrollingSession manualPatrollingSession = _activeSession as PtzManualPatrollingSession;
            if (manualPatrollingSession == null)
            {
                removeSession = false;
                //Active session may be manual session
                lock (_sessionLock)
                {
                    int i = _sessions.Count;
                    for (i -= 1; i >= 0; i--)
                    {
                        PtzManualPatrollingSession s = _sessions[i] as PtzManualPatrollingSession;
                        if (s != null)
                        {
                            manualPatrollingSession = s;
                            break;
                        }
                    }
                }
            }

            if (manualPatrollingSession == null)
            {
                throw new PtzException("Patrolling session has not been started.",
                    PtzErrorDetail.NoPatrollingSession);
            }

            // The null check on manualPatrollingSession is already guaranteed by the throw above.
            // The same-user test still needs both identities to be present.
            bool hasSameUserSession = manualPatrollingSession != null && manualPatrollingSession.Identity != null && identity != null &&
                                      string.Equals(manualPatrollingSession.Identity.Sid, identity.Sid,
                                          StringComparison.OrdinalIgnoreCase);

            if (manualPatrollingSession != null && manualPatrollingSession.IsLocked && !hasSameUserSession)
            {
                throw new PtzException("Request rejected, current active ptz session is exclusive",
                    PtzErrorDetail.ExclusivePTZLock);
            }

            if (manualPatrollingSession != null && priority <= manualPatrollingSession.Priority && !hasSameUserSession)
            {
                throw new PtzException(
                    "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                    ") lower than current priority (" +
                    manualPatrollingSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                    PtzErrorDetail.DeviceAlreadyInUsePan);
            }

            // If manual patrolling activity is not reserved/locked and there are no system active, move to
            // end position and from there allow other PTZ actions.
            if (removeSession && !manualPatrollingSession.IsLocked)
            {
                // With a paused system patrol waiting, the manual patrol is removed at once so the
                // system patrol can resume. Otherwise the camera first travels to the end
                // position.
                bool pausedSystemPatrolling = DeterminePausedSystemPatrollingExists();
                if (pausedSystemPatrolling == false)
                {
                    // Move to end position
                    manualPatrollingSession.ExternalStopAndMoveToEndPosition();
                    return;
                }
            }

            lock (_sessionLock)
            {
                RemoveSession(manualPatrollingSession);

                // Changing session will revert back to the paused/active patrolling Session.
                if (removeSession)
                {
                    DoSessionChange(identity, string.Empty);
                }

                // A locked patrol being stopped by its owner is followed by a reserved manual
                // session at the caller's priority, so the reservation survives. ReserveSession
                // may still throw if its own priority rules fail.
                if (removeSession && manualPatrollingSession.IsLocked)
                {
                    ReserveSession(priority, identity);
                }
            }
        }

        /// <summary>
        /// Reads _sessions without taking _sessionLock. Its caller StopManualPatrolling calls it
        /// outside the lock.
        /// </summary>
        private bool DeterminePausedSystemPatrollingExists()
        {
            bool pausedPatrollingExists = false;

            foreach (PtzSessionBase sessionBase in _sessions)
            {
                PtzPatrollingSession session = sessionBase as PtzPatrollingSession;
                if (session != null && session.State == SessionState.Paused)
                {
                    pausedPatrollingExists = true;
                    break;
                }
            }

            return pausedPatrollingExists;
        }

        /// <summary>
        /// Procedure to start and move the ptz-camera to "End position" at the end of the (paused/resumed) ptz patrolling profile.
        /// </summary>
        public void StopPatrolling()
        {
            lock (_sessionLock)
            {
                if (_patrollingSession != null)
                {
                    _patrollingSession.ExternalStopAndMoveToEndPosition();
                }
            }
        }

        /// <summary>
        /// Pauses the system patrol and re-runs selection so another ready session can take over.
        /// It throws NoPatrollingSession when none exists.
        /// </summary>
        public void PausePatrolling()
        {
            lock (_sessionLock)
            {
                if (_patrollingSession == null)
                {
                    throw new PtzException("Patrolling session has not been started.",
                        PtzErrorDetail.NoPatrollingSession);
                }

                _patrollingSession.ExternalPause();
                DoSessionChange();
            }
        }

        /// <summary>
        /// Resumes the system patrol and lets it compete for the active slot again. With no system
        /// patrol it returns without error.
        /// </summary>
        public void ResumePatrolling()
        {
            lock (_sessionLock)
            {
                if (_patrollingSession == null)
                {
                    return;
                }

                _patrollingSession.ExternalResume();
                DoSessionChange();
            }
        }

        // Reach end position callback, executed within scheduler thread.
        public void GetLockAndDoReachedEndPositionTask(Guid taskId)
        {
            // The system patrol takes precedence. The active manual patrol only receives the
            // callback when no system patrol exists.
            lock (_sessionLock)
            {
                if (_patrollingSession != null)
                {
                    _patrollingSession.ControllerDoReachedEndPositionTask(taskId);
                    return;
                }

                PtzManualPatrollingSession manualPatrollingSession = _activeSession as PtzManualPatrollingSession;
                if (manualPatrollingSession != null)
                {
                    manualPatrollingSession.ControllerDoReachedEndPositionTask(taskId);
                }
            }
        }

        /// <summary>
        /// Forwards the changed schema to both the system patrol and the active manual patrol, when
        /// they exist. Each session receives it regardless of the other.
        /// </summary>
        public void SignalUpdateSchema(PatrollingSchema schema)
        {
            lock (_sessionLock)
            {
                if (_patrollingSession != null)
                {
                    _patrollingSession.SignalUpdateSchema(schema);
                }

                PtzManualPatrollingSession manualPatrollingSession = _activeSession as PtzManualPatrollingSession;
                if (manualPatrollingSession != null)
                {
                    manualPatrollingSession.SignalUpdateSchema(schema);
                }
            }
        }

        public void SignalDeleteSchema(Guid schemaId)
        {
            lock (_sessionLock)
            {
                if (_patrollingSession != null)
                {
                    _patrollingSession.SignalDeleteSchema(schemaId);
                }

                PtzManualPatrollingSession manualPatrollingSession = _activeSession as PtzManualPatrollingSession;
                if (manualPatrollingSession != null)
                {
                    manualPatrollingSession.SignalDeleteSchema(schemaId);
                }
            }
        }

        /// <summary>
        /// Does nothing while a worker thread exists and has not been told to stop. The thread is a
        /// background thread, so it does not keep the process alive.
        /// </summary>
        private void StartPtzExecution()
        {
            if (_ptzRequestThread != null && _ptzRequestThreadStop == false)
            {
                return;
            }

            _ptzRequestThread = new Thread(PtzExecutionThreadFunction);
            _ptzRequestThread.IsBackground = true;
            _ptzRequestThread.Name = "Ptz request execution, deviceid=" + _deviceId.ToString();
            _ptzRequestThread.Start();
        }

        /// <summary>
        /// Sets the stop flag, wakes the worker in case it is waiting on the queue, and blocks
        /// until it exits. The flag is then reset so StartPtzExecution can run a new thread.
        /// </summary>
        private void StopPtzExecution()
        {
            if (_ptzRequestThread != null)
            {
                _ptzRequestThreadStop = true;
                lock (_ptzRequestQueue)
                {
                    Monitor.Pulse(_ptzRequestQueue); //the thread will be woken up
                }

                _ptzRequestThread.Join(); //wait for it to exit
                _ptzRequestThread = null;
                _ptzRequestThreadStop = false;
            }
        }

        /// <summary>
        /// Worker loop: takes at most one request per pass under the queue lock, then executes it
        /// outside the lock so producers can keep queueing while the device moves.
        /// </summary>
        private void PtzExecutionThreadFunction()
        {
            try
            {
                while (_ptzRequestThreadStop == false)
                {
                    PtzRequestInfo info = null;
                    lock (_ptzRequestQueue)
                    {
                        if (_ptzRequestThreadStop)
                        {
                            return;
                        }

                        if (_ptzRequestQueue.Count > 0)
                        {
                            info = (PtzRequestInfo) _ptzRequestQueue.Dequeue();
                        }
                        else
                        {
                            // Pulses come both from new requests and from StopPtzExecution, so the
                            // stop flag is checked again after waking before the queue is read.
                            Monitor.Wait(_ptzRequestQueue);
                            if (_ptzRequestThreadStop)
                            {
                                return;
                            }

                            if (_ptzRequestQueue.Count > 0)
                            {
                                info = (PtzRequestInfo) _ptzRequestQueue.Dequeue();
                            }
                        }
                    }

                    // A request dequeued while the device is not started is dropped without being
                    // executed.
                    if (info != null && IsDeviceStarted)
                    {
                        //Request & Device may be valid
                        try
                        {
                            info.PtzRequest.Execute(_device);
                            info.SignalCompletion();
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // The failure is stored on the request rather than thrown, so one
                            // failing command does not end the loop. A caller that waited sees it
                            // through ExecutionException.
                            info.ExecutionException = ex;
                            info.SignalCompletion();
                        }
                    }
                }
            }
            catch (OutOfMemoryException) //out of memory - don't bother doing any more logging
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.LogError("PtzExecutionThreadFunction error, ex = {Exception}", ex);
            }
        }

        /// <summary>
        /// Lets the owner give up the active manual session. An unlocked manual patrol cannot be
        /// released. Another user's session, or one without an owner, throws. With a default
        /// session active it returns false.
        /// </summary>
        public bool ReleaseSession(Identity identity)
        {
            bool ret = false;
            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device is not started", PtzErrorDetail.DeviceNotStarted);
            }

            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                PtzManualPatrollingSession manualPatrollingSession =
                    _activeSession as PtzManualPatrollingSession;
                if (manualSession != null)
                {
                    if (manualSession.Identity != null)
                    {
                        // identity is dereferenced here, so a null caller fails at this point
                        // whenever the active manual session has an owner.
                        if (string.Equals(manualSession.Identity.Sid, identity.Sid,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            manualPatrollingSession = _activeSession as PtzManualPatrollingSession;
                            if (manualPatrollingSession != null)
                            {
                                if (manualPatrollingSession.IsLocked)
                                {
                                    // A locked manual patrol is not removed. Only its lock is
                                    // dropped, and the patrol keeps running.
                                    manualPatrollingSession.IsLocked = false;
                                    DoSessionChange();
                                    ret = true;
                                }
                                else
                                {
                                    throw new PtzException("Manual patrolling cannot be released",
                                        PtzErrorDetail.CannotReleaseManualPTZ);
                                }
                            }
                            else
                            {
                                RemoveSession(_activeSession);
                                DoSessionChange();
                            }

                            ret = true;
                        }
                        else
                        {
                            throw new PtzException("Cannot release other users manual patrolling session",
                                PtzErrorDetail.CannotReleaseOtherUsersSession);
                        }
                    }
                    else
                    {
                        throw new PtzException("Cannot release other users manual patrolling session",
                            PtzErrorDetail.CannotReleaseOtherUsersSession);
                    }
                }
                else
                {
                    if (_activeSession is PtzPatrollingSession)
                    {
                        throw new PtzException("Cannot release patrolling session.",
                            PtzErrorDetail.CannotReleaseManualPTZ);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes the active manual session of any user and returns the session info captured
        /// before the release. Releasing another user's or an ownerless session needs the
        /// DEVICEPTZRELEASESESSION permission, either application-wide or on this device.
        /// </summary>
        public PtzSessionInfo ForceReleaseSession(VideoOS.Common.Integration.Security.SecurityToken securityToken,
            ICallContextInfo callingUserInfo)
        {
            if (IsDeviceStarted == false || IsDeviceConnectionBroken)
            {
                throw new PtzException("Device is not started", PtzErrorDetail.DeviceNotStarted);
            }

            PtzSessionInfo ret = GetSessionInfo();

            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                bool differentUserSession = false;
                if (manualSession == null)
                {
                    if (_activeSession is PtzPatrollingSession)
                    {
                        throw new PtzException("Cannot release patrolling session.",
                            PtzErrorDetail.CannotReleaseManualPTZ);
                    }

                    throw new PtzException("Cannot release non existing session.", PtzErrorDetail.CallFailed);
                }

                if (manualSession != null)
                {
                    // An ownerless (anonymous) manual session counts as another user's, so
                    // releasing it also needs the permission.
                    if (manualSession.Identity == null ||
                        !string.Equals(manualSession.Identity.Sid, securityToken.Identity.Sid,
                            StringComparison.OrdinalIgnoreCase))
                    {
                        differentUserSession = true;
                    }
                }

                // Check user permission to release ptz session on this particular device
                if (differentUserSession)
                {
                    if (!Recorder.Instance.SecurityProvider.HasApplicationPermission(securityToken,
                            "DEVICEPTZRELEASESESSION") &&
                        !Recorder.Instance.SecurityProvider.IsAllowedOnDevice(securityToken,
                            "DEVICEPTZRELEASESESSION",
                            _deviceId))
                    {
                        throw new PtzException("Cannot release session without proper permission.",
                            PtzErrorDetail.NotAuthorized);
                    }
                }

                if (manualSession != null)
                {
                    RemoveSession(_activeSession);
                    DoSessionChange();

                    LogEntryAudit auditLogEntry =
                        LogEntryAuditFactory.AuditPtzReleaseGranted(_deviceId, _device.Name,
                            Recorder.Instance.DisplayName,
                            securityToken.Identity.DisplayName, callingUserInfo.LocationIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(auditLogEntry);

                    _auditAndSystemLogger.Log(LogEntryId.AuditPtzReleaseGranted,
                        _deviceId,
                        _device.Name,
                        Recorder.Instance.DisplayName,
                        ResourceType.Camera,
                        SourceType.Device,
                        callingUserInfo.LocationIPAddress,
                        securityToken.Identity.DisplayName,
                        AuditType.User,
                        AccessGranted.Granted,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditPtzReleaseGranted);
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds a snapshot of the active session. Patrols report their schema id, manual sessions
        /// report owner, lock, anonymity and pause state, and with only a default session the
        /// priority is 0. The license check runs on every call.
        /// </summary>
        public PtzSessionInfo GetSessionInfo()
        {
            lock (_sessionLock)
            {
                PtzSessionInfo info;
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                PtzManualPatrollingSession manualPatrollingSession =
                    _activeSession as PtzManualPatrollingSession;
                PtzPatrollingSession systemPatrollingSession = _activeSession as PtzPatrollingSession;

                if (manualSession != null)
                {
                    if (manualPatrollingSession != null)
                    {
                        // For a manual patrol, the schema id is passed in both profile-id
                        // positions of PtzSessionInfo.
                        info = new PtzSessionInfo(_deviceId, manualPatrollingSession.PatrollingSchema.Id,
                            manualPatrollingSession.PatrollingSchema.Id,
                            manualSession.Identity, manualSession.IsLocked, manualSession.IsAnonymous,
                            manualSession.IsPaused,
                            true, _activeSession.Priority,
                            Recorder.Instance.LicenseManager.IsFeatureLicensed("ExtendedPtz"));
                    }
                    else
                    {
                        info = new PtzSessionInfo(_deviceId, Guid.Empty, Guid.Empty, manualSession.Identity,
                            manualSession.IsLocked, manualSession.IsAnonymous,
                            manualSession.IsPaused, true,
                            _activeSession.Priority, Recorder.Instance.LicenseManager.IsFeatureLicensed("ExtendedPtz"));
                    }
                }
                else
                {
                    if (systemPatrollingSession != null)
                    {
                        info = new PtzSessionInfo(_deviceId, systemPatrollingSession.PatrollingSchema.Id, Guid.Empty,
                            null, false, false, false, true, systemPatrollingSession.Priority,
                            Recorder.Instance.LicenseManager.IsFeatureLicensed("ExtendedPtz"));
                    }
                    else
                    {
                        info = new PtzSessionInfo(_deviceId, Guid.Empty, Guid.Empty, null, false, false, false, false,
                            0,
                            Recorder.Instance.LicenseManager.IsFeatureLicensed("ExtendedPtz"));
                    }
                }
                
                // When a manual patrol is waiting behind another session, its profile id is still
                // reported. The list is walked from the end and the first match wins.
                if(manualPatrollingSession == null)
                {
                    int i = _sessions.Count;
                    for (i -= 1; i >= 0; i--)
                    {
                        PtzManualPatrollingSession mSession = _sessions[i] as PtzManualPatrollingSession;
                        if (mSession != null)
                        {
                            info.ManualPatrollingProfileId = mSession.PatrollingSchema.Id;
                            break;
                        }
                    }
                }
                return info;
            }
        }

        /// <summary>
        /// Replaces or pauses over the active session with a manual session that uses the
        /// pause-patrolling timeout. Others need a strictly higher priority, and an owner cannot do
        /// this over their own reserved session.
        /// </summary>
        public bool ExtendedManualPtzSession(int priority, Identity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }

            if (priority < 0)
            {
                throw new ArgumentException("Priority must be positive number");
            }

            if (IsDeviceStarted == false)
            {
                throw new PtzException("Device is not started", PtzErrorDetail.DeviceNotStarted);
            }

            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;

                bool hasSameUserSession = manualSession != null && manualSession.Identity != null && identity != null &&
                                          string.Equals(manualSession.Identity.Sid, identity.Sid,
                                              StringComparison.OrdinalIgnoreCase);

                if (manualSession != null)
                {
                    if (hasSameUserSession == false)
                    {
                        if (priority <= _activeSession.Priority)
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.DeviceAlreadyInUsePan);
                        }
                    }
                    else if (manualSession.IsLocked)
                    {
                        throw new PtzException("Request rejected, cannot pause a reserved session",
                            PtzErrorDetail.CannotPauseReservedSession);
                    }
                }
                else
                {
                    // _activeSession is dereferenced here, so this branch expects some session to
                    // be active, normally at least the default one.
                    if (priority <= _activeSession.Priority)
                    {
                        if (_activeSession is PtzPatrollingSession)
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" +
                                priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current patrolling priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.UserLittlePtzRight);
                        }

                        throw new PtzException(
                            "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                            ") lower than current priority (" +
                            _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                            PtzErrorDetail.DeviceAlreadyInUsePan);
                    }
                }

                PtzManualPatrollingSession manualPatrollingSession =
                    _activeSession as PtzManualPatrollingSession;
                // The caller's or the outranked user's plain manual session is discarded. An
                // active manual patrol is kept and re-added below so it can take over again later.
                if (manualSession != null && manualPatrollingSession == null)
                {
                    RemoveSession(_activeSession);
                }

                bool isAnonymous = Recorder.Instance.SecurityProvider.IsAnonymousUser(identity); 
                TimeSpan expireTime = TimeSpan.FromSeconds(Recorder.Instance.ConfigurationDatasetHolder
                    .FindPausePatrollingTimeout(_deviceId));
                PtzManualSession newSession =
                    new PtzManualSession(this, priority, false, isAnonymous, true,
                        expireTime, identity,
                        !hasSameUserSession);

                // After the removal at 1383 this is true only when the active session was a manual
                // patrol. Both sessions are then re-inserted and the comparer decides their order.
                if (_activeSession is PtzManualPatrollingSession)
                {
                    PtzSessionBase tmpSession = _activeSession;
                    RemoveSession(_activeSession);
                    //Add the new session after the manual patrolling one
                    AddSession(newSession);
                    AddSession(tmpSession);
                }
                else
                {
                    AddSession(newSession);
                }

                DoSessionChange(identity, string.Empty);
            }


            return true;
        }

        /// <summary>
        /// Creates a locked manual session with the reserved-session timeout. It returns the
        /// session info from before the reservation, not the new session's.
        /// </summary>
        public PtzSessionInfo ReserveSession(int priority, Identity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }

            if (priority < 0)
            {
                throw new ArgumentException("Priority must be positive number");
            }

            if (IsDeviceStarted == false)
            {
                throw new PtzException("Device is not started", PtzErrorDetail.DeviceNotStarted);
            }

            PtzSessionInfo sessionInfo = GetSessionInfo();

            lock (_sessionLock)
            {
                IPtzManualSession manualSession = _activeSession as IPtzManualSession;
                // Despite its name, this is true only when the active manual session's Sid equals
                // the caller's.
                bool differentUserSession = manualSession != null && manualSession.Identity != null && identity != null &&
                                          string.Equals(manualSession.Identity.Sid, identity.Sid,
                                              StringComparison.OrdinalIgnoreCase);


                if (manualSession != null)
                {
                    if (manualSession.IsLocked)
                    {
                        throw new PtzException("Request rejected, Current session is already reserved",
                            PtzErrorDetail.SessionLockedByOthers);
                    }

                    // The priority check runs when the Sids differ or an owner is missing. For
                    // example, another user at priority 3 against an unlocked manual session at 3
                    // is rejected, while the owner may re-reserve at any priority.
                    if (!differentUserSession)
                    {
                        if (priority <= _activeSession.Priority)
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.DeviceAlreadyInUsePan);
                        }
                    }

                    // No return here, allow reservation by other identity.
                }
                else
                {
                    if (priority <= _activeSession.Priority)
                    {
                        if (_activeSession is PtzPatrollingSession)
                        {
                            throw new PtzException(
                                "Request rejected, request priority (" +
                                priority.ToString(CultureInfo.InvariantCulture) +
                                ") lower than current patrolling priority (" +
                                _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                                PtzErrorDetail.UserLittlePtzRight);
                        }

                        throw new PtzException(
                            "Request rejected, request priority (" + priority.ToString(CultureInfo.InvariantCulture) +
                            ") lower than current priority (" +
                            _activeSession.Priority.ToString(CultureInfo.InvariantCulture) + ").",
                            PtzErrorDetail.DeviceAlreadyInUsePan);
                    }
                }

                PtzManualPatrollingSession manualPatrollingSession =
                    _activeSession as PtzManualPatrollingSession;
                // An active plain manual session is replaced by the reservation. An active manual
                // patrol stays in the list and competes with the new session.
                if (manualSession != null && manualPatrollingSession == null)
                {
                    RemoveSession(_activeSession);
                }

                bool isAnonymous =
                    Recorder.Instance.SecurityProvider.IsAnonymousUser(identity);

                TimeSpan expireTime =
                    TimeSpan.FromSeconds(Recorder.Instance.ConfigurationDatasetHolder
                        .FindReservedPtzSessionTimeout(_deviceId));
                PtzManualSession newSession =
                    new PtzManualSession(this, priority, true, isAnonymous,
                        false,
                        expireTime, identity,
                        !differentUserSession);

                AddSession(newSession);

                DoSessionChange(identity, string.Empty);
            }

            return sessionInfo;
        }

        /// <summary>
        /// Extends the session snapshot with timing. For example, with an expire time of 30 seconds
        /// and a last request 12 seconds ago, timeout is 30 - 12 = 18. Convert.ToInt32 rounds the
        /// elapsed seconds to the nearest integer.
        /// </summary>
        public PtzSessionState RetrieveState()
        {
            PtzSessionInfo sessionInfo = GetSessionInfo();
            // Read without _sessionLock, after GetSessionInfo has released it, so the timing
            // fields come from the active session at this moment.
            PtzManualSession manualSession = _activeSession as PtzManualSession;
            PtzManualPatrollingSession manualPatrollingSession =
                _activeSession as PtzManualPatrollingSession;
            PtzPatrollingSession systemPatrollingSession = _activeSession as PtzPatrollingSession;

            int expireTime = 0;
            int timeout = 0;
            bool isAutoPlaying = false;
            bool isPaused = false;

            if (manualSession != null)
            {
                expireTime = Convert.ToInt32(manualSession.ExpireTime.TotalSeconds);
                timeout = expireTime -
                          Convert.ToInt32(DateTime.UtcNow.Subtract(_activeSession.LastRequestExecuted).TotalSeconds);
                isPaused = manualSession.IsPaused;
            }
            else if (manualPatrollingSession != null && manualPatrollingSession.IsLocked)
            {
                expireTime = Convert.ToInt32(manualPatrollingSession.ExpireTime.TotalSeconds);
                timeout = expireTime - Convert.ToInt32(DateTime.UtcNow
                    .Subtract(_activeSession.LastRequestExecuted).TotalSeconds);
                isPaused = manualPatrollingSession.IsPaused;
            }
            else if (systemPatrollingSession != null)
            {
                isAutoPlaying = true;
            }

            return new PtzSessionState(sessionInfo.DeviceId, sessionInfo.PatrollingProfileId,
                sessionInfo.ManualPatrollingProfileId, sessionInfo.OwnerIdentity, expireTime, timeout,
                sessionInfo.IsLocked, sessionInfo.IsAnonymous, isPaused, isAutoPlaying, sessionInfo.Priority,
                sessionInfo.IsLicensed);
        }

        /// <summary>
        /// Pairs a queued request with its outcome. The completion event exists only for callers
        /// that wait, and both the worker and the queue-trimming code signal it once the request is
        /// done or skipped.
        /// </summary>
        private class PtzRequestInfo : IDisposable
        {
            private PtzRequestBase _ptzRequest;
            private ManualResetEvent _completionEvent;
            private Exception _executionException;


            public PtzRequestInfo(PtzRequestBase ptzRequest, bool waitForCompletion)
            {
                _ptzRequest = ptzRequest;
                if (waitForCompletion)
                {
                    _completionEvent = new ManualResetEvent(false);
                }
            }

            public PtzRequestBase PtzRequest
            {
                [DebuggerStepThrough]
                get => _ptzRequest;
            }

            public Exception ExecutionException
            {
                [DebuggerStepThrough]
                get => _executionException;
                [DebuggerStepThrough]
                set => _executionException = value;
            }

            /// <summary>
            /// Without an event this reports completion at once. With one, it waits up to the
            /// timeout and returns false if the request was not signalled in time.
            /// </summary>
            public bool WaitForCompletion(TimeSpan timeout)
            {
                return (_completionEvent == null) || _completionEvent.WaitOne(timeout, false);
            }

            public void SignalCompletion()
            {
                if (_completionEvent != null)
                {
                    _completionEvent.Set();
                }
            }

            /// <summary>
            /// Releases the wait handle and clears the references so the request and any stored
            /// exception can be collected.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (_completionEvent != null)
                {
                    _completionEvent.Dispose();
                }

                _ptzRequest = null;
                _completionEvent = null;
                _executionException = null;
            }
        }
    }
}
