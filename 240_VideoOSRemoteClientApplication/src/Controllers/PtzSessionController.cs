/*
 * Polls the server for the PTZ session state of each registered camera, keeps the latest snapshot
 * per camera and raises events when the holder, the remaining time or the reservation state
 * changes. RegisterCamera counts references and seeds a placeholder snapshot, and Start arms the
 * timer. Each tick then calls CallServerAsync for every cached camera. Its continuation turns the
 * server's PtzSessionInfo into a PtzSessionControllerInfo, and UpdateLastReceivedInfo compares
 * that with the cached entry to decide which events to raise. UnregisterCamera removes a camera
 * once its count reaches zero, which ends its polling, and a static set stops overlapping requests
 * for the same camera.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Threading.Tasks;

    using VideoOS.Common.CommandApi;
    using VideoOS.Common.Proxy.Recorder;
    using VideoOS.RemoteClient.Application.Common;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.UI.Common.Forms;

    /// <summary>
    /// Owns the tick source it is given or creates, and disposes it in Dispose; no polling happens
    /// until Start is called.
    /// </summary>
    public class PtzSessionController : IDisposable
    {
        private IPtzSessionInfoCommunication _ptzSessionInfoCommunication;
        /// <summary>
        /// Supplies the camera configuration, the master server options and the login settings used
        /// to classify the session holder.
        /// </summary>
        private IApplicationController _applicationController;
        /// <summary>
        /// Subscribed in the constructor; each OnTimeEvent starts one request per cached camera.
        /// </summary>
        private IPtzSessionTimer _ptzSessionTimer;

        #region Public events

        /// <summary>
        /// this event will be sent when the user changed.
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionUserChangedEvent = delegate { };

        /// <summary>
        /// this event will be sent when the remaining time changed.	
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionTimeChangedEvent = delegate { };

        /// <summary>
        /// this event will be sent when the reservation state changed. 		
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionReservationStateChangedEvent = delegate { };

        #endregion

        #region PtzSessionController

        /// <summary>
        /// How the holder of a camera's PTZ session relates to the logged-in user, as worked out by
        /// the PtzSessionControllerInfo(PtzSessionInfo, ILoginSettings) constructor.
        /// </summary>
        public enum PtzSessionUserType
        {
            /// <summary>
            /// Only used by placeholder snapshots made before any server response has arrived.
            /// </summary>
            Unknown,
            /// <summary>
            /// Held by a user who matched none of the current-user checks.
            /// </summary>
            OtherUser,
            /// <summary>
            /// Chosen whenever the server reports patrolling, even if a user is also set.
            /// </summary>
            Patrolling,
            CurrentUser,
            /// <summary>
            /// No patrolling and no user holds the session.
            /// </summary>
            Idle
        }

        /// <summary>
        /// Snapshot of one camera's PTZ session; every setter is private, so an instance never
        /// changes after construction and updates replace whole objects.
        /// </summary>
        public class PtzSessionControllerInfo
        {
            /// <summary>
            /// Field-by-field constructor; the controller uses it to make Unknown placeholders with
            /// empty ids, null user and zero times.
            /// </summary>
            public PtzSessionControllerInfo(Guid cameraId, Guid patrollingProfileId, Guid manualPatrollingProfileId, string domain, string userName, PtzSessionUserType userType,
                                            bool Anonymous, bool reserved, bool paused, TimeSpan timeout, TimeSpan timeLeft, bool isLicensed)
            {
                CameraId = cameraId;
                PatrollingProfileId = patrollingProfileId;
                ManualPatrollingProfileId = manualPatrollingProfileId;
                Domain = domain;
                UserName = userName;
                SessionUserType = userType;
                IsAnonymous = Anonymous;
                PtzSessionReservedState = reserved;
                IsPaused = paused;
                Timeout = timeout;
                TimeLeft = timeLeft;
                IsLicensed = isLicensed;
            }

            public PtzSessionControllerInfo(PtzSessionInfo ptzSessionInfo, ILoginSettings loginSettings)
            {
                CameraId = ptzSessionInfo.DeviceId;
                PatrollingProfileId = ptzSessionInfo.PatrollingProfileId;
                ManualPatrollingProfileId = ptzSessionInfo.ManualPatrollingProfileId;
                IsAnonymous = ptzSessionInfo.IsAnonymous;
                PtzSessionReservedState = ptzSessionInfo.Reserved;
                IsPaused = ptzSessionInfo.IsPaused;
                IsLicensed = ptzSessionInfo.IsLicensed;

                // The server reports whole seconds; for example, TimeoutSec 60 and TimeoutLeftSec
                // 42 give Timeout 00:01:00 and TimeLeft 00:00:42.
                Timeout = TimeSpan.FromSeconds(ptzSessionInfo.TimeoutSec);
                TimeLeft = TimeSpan.FromSeconds(ptzSessionInfo.TimeoutLeftSec);

                if (ptzSessionInfo.User == null)
                {
                    Domain = null;
                    UserName = null;
                }
                else
                {
                    // DisplayName is split on the backslash, so "DOMAIN\op1" gives Domain "DOMAIN"
                    // and UserName "op1".
                    string[] domainAndUser = ptzSessionInfo.User.DisplayName.Split('\\');
                    Domain = domainAndUser[0];
                    UserName = domainAndUser[1];
                }

                // The checks run in this order, so Patrolling wins over Idle and CurrentUser, and
                // a null User is settled before any check reads Domain or UserName.
                if (ptzSessionInfo.IsPatrolling)
                {
                    SessionUserType = PtzSessionUserType.Patrolling;
                }
                else if (ptzSessionInfo.User == null)
                {
                    SessionUserType = PtzSessionUserType.Idle;
                }
                else if (String.Equals(ptzSessionInfo.User.DisplayName, loginSettings.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    SessionUserType = PtzSessionUserType.CurrentUser;
                }
                else if (loginSettings.AuthenticationType == VideoOS.Common.Login.AuthenticationType.WindowsActiveDirectory && Domain.Equals("[basic]", StringComparison.OrdinalIgnoreCase) && UserName.Equals(loginSettings.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    SessionUserType = PtzSessionUserType.CurrentUser;
                }
                else if (Application.ControllerManager != null && String.Equals(ptzSessionInfo.User.DisplayName, Application.ControllerManager.ServerCommandController.DomainAndUser, StringComparison.OrdinalIgnoreCase))
                {
                    SessionUserType = PtzSessionUserType.CurrentUser;
                }
                else
                {
                    SessionUserType = PtzSessionUserType.OtherUser;
                }
            }

            /// <summary>
            /// Case-insensitive, and two null names compare equal, so two Idle snapshots of the
            /// same camera count as unchanged. A different camera id always counts as a change.
            /// </summary>
            public static bool UserChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
            {
                if (oldInfo == null)
                {
                    throw new ArgumentNullException("oldInfo");
                }

                if (newInfo == null)
                {
                    throw new ArgumentNullException("newInfo");
                }

                return (oldInfo.CameraId != newInfo.CameraId
                    || !String.Equals(oldInfo.Domain, newInfo.Domain, StringComparison.OrdinalIgnoreCase)
                    || !String.Equals(oldInfo.UserName, newInfo.UserName, StringComparison.OrdinalIgnoreCase)
                    || oldInfo.SessionUserType != newInfo.SessionUserType);
            }

            /// <summary>
            /// Compares whole TotalSeconds values, so a TimeLeft going from 30 s to 29 s on the
            /// next poll reports a change; a timeout change also counts.
            /// </summary>
            public static bool TimeChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
            {
                if (oldInfo == null)
                {
                    throw new ArgumentNullException("oldInfo");
                }

                if (newInfo == null)
                {
                    throw new ArgumentNullException("newInfo");
                }

                return (oldInfo.CameraId != newInfo.CameraId
                    || oldInfo.TimeLeft.TotalSeconds != newInfo.TimeLeft.TotalSeconds
                    || oldInfo.Timeout.TotalSeconds != newInfo.Timeout.TotalSeconds);
            }

            /// <summary>
            /// True when the camera differs or the reserved flag flips.
            /// </summary>
            public static bool ReservedChanged(PtzSessionControllerInfo oldInfo, PtzSessionControllerInfo newInfo)
            {
                if (oldInfo == null)
                {
                    throw new ArgumentNullException("oldInfo");
                }

                if (newInfo == null)
                {
                    throw new ArgumentNullException("newInfo");
                }

                return (oldInfo.CameraId != newInfo.CameraId
                    || oldInfo.PtzSessionReservedState != newInfo.PtzSessionReservedState);
            }

            public Guid CameraId { get; private set; }
            public Guid PatrollingProfileId { get; private set; }
            public Guid ManualPatrollingProfileId { get; private set; }
            public string Domain { get; private set; }
            public string UserName { get; private set; }
            public PtzSessionUserType SessionUserType { get; private set; }
            public bool IsAnonymous { get; private set; }
            public bool PtzSessionReservedState { get; private set; }
            public bool IsPaused { get; private set; }
            public TimeSpan Timeout { get; private set; }
            public TimeSpan TimeLeft { get; private set; }
            public bool IsLicensed { get; private set; }
        }

        /// <summary>
        /// Latest snapshot per camera; its keys are exactly the cameras that each tick polls.
        /// </summary>
        private ConcurrentDictionary<Guid, PtzSessionControllerInfo> _latestPtzSessionControllerInfo = new ConcurrentDictionary<Guid, PtzSessionControllerInfo>();
        /// <summary>
        /// How many RegisterCamera calls are still unmatched by UnregisterCamera, per camera.
        /// </summary>
        private ConcurrentDictionary<Guid, int> _cameraReferences = new ConcurrentDictionary<Guid, int>();

        /// <summary>
        /// Default tick source: first tick one second after Start, then one tick every second.
        /// </summary>
        public PtzSessionController(IApplicationController applicationController, IPtzSessionInfoCommunication ptzSessionInfoCommunication)
            : this(applicationController, ptzSessionInfoCommunication, new PtzSessionTimer(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)))
        {
        }

        /// <summary>
        /// Stores the scheduler for request continuations; _scheduler is static, so the value
        /// applies to continuations of every instance.
        /// </summary>
        internal PtzSessionController(IApplicationController applicationController, IPtzSessionInfoCommunication ptzSessionInfoCommunication, IPtzSessionTimer ptzSessionTimer, TaskScheduler scheduler)
            : this(applicationController, ptzSessionInfoCommunication, ptzSessionTimer)
        {
            _scheduler = scheduler;
        }

        /// <summary>
        /// Throws ArgumentNullException for any null argument, then subscribes to the timer's tick.
        /// </summary>
        public PtzSessionController(IApplicationController applicationController, IPtzSessionInfoCommunication ptzSessionInfoCommunication, IPtzSessionTimer ptzSessionTimer)
        {
            if (applicationController == null)
            {
                throw new ArgumentNullException("applicationController");
            }

            if (ptzSessionInfoCommunication == null)
            {
                throw new ArgumentNullException("ptzSessionInfoCommunication");
            }

            if (ptzSessionTimer == null)
            {
                throw new ArgumentNullException("ptzSessionTimer");
            }

            _applicationController = applicationController;
            _ptzSessionInfoCommunication = ptzSessionInfoCommunication;
            _ptzSessionTimer = ptzSessionTimer;
            _ptzSessionTimer.OnTimeEvent += _ptzSessionTimer_OnTimeEvent;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the timer is released; the cached snapshots and reference counts are left as they
        /// are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _ptzSessionTimer != null)
            {
                _ptzSessionTimer.Dispose();
                _ptzSessionTimer = null;
            }
        }

        /// <summary>
        /// Runs on the timer's callback thread; Keys of a ConcurrentDictionary is a snapshot, so
        /// cameras registered or removed during the loop do not disturb it.
        /// </summary>
        private void _ptzSessionTimer_OnTimeEvent(object sender, EventArgs e)
        {
            foreach (Guid cameraId in _latestPtzSessionControllerInfo.Keys)
            {
                CallServerAsync(cameraId);
            }
        }

        /// <summary>
        /// Never returns null: an unregistered camera gets a fresh Unknown placeholder that is not
        /// stored in the cache.
        /// </summary>
        public PtzSessionControllerInfo GetPtzSessionInfo(Guid cameraId)
        {
            PtzSessionControllerInfo ptzSessionControllerInfo;

            if (!_latestPtzSessionControllerInfo.TryGetValue(cameraId, out ptzSessionControllerInfo))
            {
                ptzSessionControllerInfo = new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, /*domainAndUser*/null, /*userName*/ null, PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false);
            }
            return ptzSessionControllerInfo;
        }

        /// <summary> The number of references to this PTZ Session Controller for the supplied camera </summary>
        public int GetReferenceCount(Guid cameraId)
        {
            // A camera that was never registered, or whose count reached zero, reports 0.
            int count;
            if (!_cameraReferences.TryGetValue(cameraId, out count))
            {
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// Does nothing for cameras without PTZ enabled or when the master server option
        /// ExtendedPtzInfo is off, so those cameras are neither counted nor polled.
        /// </summary>
        public void RegisterCamera(Guid cameraId)
        {
            Camera camera = _applicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

            if (IsPtzSessionEnabled(cameraId))
            {
                // The first registration sets the count to 1, and each later one adds 1; two
                // registrations give 2.
                _cameraReferences.AddOrUpdate(cameraId, 1, (id, count) => { return ++count; });

                // The first registration seeds an Unknown placeholder, which puts the camera into
                // the next tick's polling loop.
                if (!_latestPtzSessionControllerInfo.ContainsKey(cameraId))
                {
                    _latestPtzSessionControllerInfo.AddOrUpdate(
                        cameraId,
                        new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, /*domainAndUser*/null, /*userName*/null, PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false),
                        (id, ptzSessionControllerInfo) => { return new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, /*domainAndUser*/null, /*userName*/null, PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false); });
                }
                else
                {
                    // A later registration raises PtzSessionUserChangedEvent with the cached
                    // snapshot, so listeners get the current state without waiting for a poll.
                    PtzSessionControllerInfo existingInfo = null;
                    if (_latestPtzSessionControllerInfo.TryGetValue(cameraId, out existingInfo))
                    {
                        PtzSessionUserChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(existingInfo));
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of RegisterCamera. After two registrations, the first call leaves the count
        /// at 1 and keeps the snapshot; the second reaches 0 and removes both entries, so polling
        /// stops. A camera that was never registered also lands on 0, and both removals then do
        /// nothing.
        /// </summary>
        public void UnregisterCamera(Guid cameraId)
        {
            int count;
            if (_cameraReferences.TryGetValue(cameraId, out count))
            {
                count--;
                _cameraReferences[cameraId] = count;
            }
            else
            {
                count = 0;
            }

            if (count == 0)
            {
                _cameraReferences.TryRemove(cameraId, out count);

                PtzSessionControllerInfo ptzSessionControllerInfo = null;
                _latestPtzSessionControllerInfo.TryRemove(cameraId, out ptzSessionControllerInfo);
            }
        }

        /// <summary>
        /// Arms the timer; ticks begin after the due time the timer was created with.
        /// </summary>
        public void Start()
        {
            _ptzSessionTimer.Start();
        }

        /// <summary>
        /// Stops ticks but keeps the cached snapshots and counts, so a later Start resumes polling
        /// the same cameras.
        /// </summary>
        public void Stop()
        {
            _ptzSessionTimer.Stop();
        }

        /// <summary>
        /// PTZ sessions are tracked only when the camera exists, has PTZ settings with PTZ enabled,
        /// and the master server options turn on ExtendedPtzInfo.
        /// </summary>
        private bool IsPtzSessionEnabled(Guid cameraId)
        {
            Camera camera = _applicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            return camera != null && camera.PtzSettings != null && camera.PtzSettings.PtzEnabled && _applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ExtendedPtzInfo;
        }

        /// <summary>
        /// Skips cameras no longer in the cache, so a response that arrives after UnregisterCamera
        /// removed the camera is dropped and does not bring the camera back.
        /// </summary>
        private void UpdateLastReceivedInfo(PtzSessionControllerInfo ptzSessionInfo)
        {
            PtzSessionControllerInfo oldInfo;

            if (_latestPtzSessionControllerInfo.TryGetValue(ptzSessionInfo.CameraId, out oldInfo))
            {
                _latestPtzSessionControllerInfo.AddOrUpdate(ptzSessionInfo.CameraId, ptzSessionInfo, (id, ptzSessionControllerInfo) => { return ptzSessionInfo; });

                // The placeholder stored at registration is not null, so the first real response
                // normally takes the else branch. There, Unknown against the real type raises the
                // user event, and zero times against real ones raise the time event.
                if ((oldInfo != null && ptzSessionInfo == null)
                 || (oldInfo == null && ptzSessionInfo != null))
                {
                    PtzSessionUserChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    PtzSessionTimeChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    PtzSessionReservationStateChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                }
                else if (oldInfo != null && ptzSessionInfo != null)
                {
                    if (PtzSessionControllerInfo.UserChanged(oldInfo, ptzSessionInfo)) PtzSessionUserChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    if (PtzSessionControllerInfo.TimeChanged(oldInfo, ptzSessionInfo)) PtzSessionTimeChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    if (PtzSessionControllerInfo.ReservedChanged(oldInfo, ptzSessionInfo)) PtzSessionReservationStateChangedEvent(this, new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                }
            }
        }
        /// <summary>
        /// The lock and set are static, so the one-request-at-a-time rule per camera id holds
        /// across all controller instances.
        /// </summary>
        private static readonly object _lock_cameraRequestsInProgress = new object();
        private static readonly HashSet<Guid> _cameraRequestsInProgress = new HashSet<Guid>();
        private static TaskScheduler _scheduler;

        /// <summary>
        /// Starts at most one server request per camera at a time; the camera stays marked as in
        /// progress until the continuation or a catch removes it.
        /// </summary>
        private void CallServerAsync(Guid cameraId)
        {
            // The check runs before the lock, and the Add happens inside the lock.
            if (_cameraRequestsInProgress.Contains(cameraId))
            {
                return;
            }

            try
            {
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Add(cameraId);
                }

                Task<PtzSessionInfo> getSession = _ptzSessionInfoCommunication.AsyncPTZGetSessionInfo(cameraId);
                // The continuation runs on the stored _scheduler if one was set, and otherwise on
                // TaskScheduler.Current of the calling thread.
                getSession.ContinueWith(
                    f =>
                    {
                        try
                        {
                            // A faulted or canceled request leaves the cached snapshot unchanged
                            // and raises no events.
                            if (!f.IsFaulted && !f.IsCanceled)
                            {
                                PtzSessionInfo ptzSessionInfo = f.Result;

                                // Login settings are read on each response, so the current-user
                                // classification follows the present login.
                                PtzSessionControllerInfo newInfo = new PtzSessionControllerInfo(ptzSessionInfo, _applicationController.SystemInformation.LoginSettings);

                                UpdateLastReceivedInfo(newInfo);
                            }
                        }
                        catch (AggregateException)
                        {
                            f.Dispose();
                        }
                        finally
                        {
                            // Runs after success and after any failure, so the camera is polled
                            // again on a later tick.
                            lock (_lock_cameraRequestsInProgress)
                            {
                                _cameraRequestsInProgress.Remove(cameraId);
                            }
                        }
                    },
                    _scheduler ?? TaskScheduler.Current);
            }
            catch (CommandAPIException)
            {
                // A CommandAPIException from starting the request is swallowed after clearing the
                // mark, so the camera is tried again on the next tick.
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Remove(cameraId);
                }                
            }
            catch
            {
                // Any other exception clears the mark and is rethrown to the caller, which is the
                // tick handler.
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Remove(cameraId);
                }
                throw;
            }
        }

        #endregion // PtzSessionController

        #region PtzSessionTimer

        /// <summary>
        /// Tick source for the controller; the three-argument constructor accepts any
        /// implementation.
        /// </summary>
        public interface IPtzSessionTimer : IDisposable
        {
            void Start();
            void Stop();
            event EventHandler OnTimeEvent;
        }

        /// <summary>
        /// Wraps System.Threading.Timer with a fixed due time and period that Start applies.
        /// </summary>
        public class PtzSessionTimer : IPtzSessionTimer
        {
            private Timer _ptzSessionTimer;
            private TimeSpan _dueTime;
            private TimeSpan _period;

            public PtzSessionTimer(TimeSpan dueTime, TimeSpan period)
            {
                // Created disarmed with an infinite due time, so nothing fires until Start.
                _ptzSessionTimer = new Timer(OnTimer, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                _dueTime = dueTime;
                _period = period;
            }

            public void Start()
            {
                // Calling Start again restarts the schedule: the first tick comes one due time
                // later.
                _ptzSessionTimer.Change(_dueTime, _period);
            }

            public void Stop()
            {
                // Disarms the timer without disposing it, so Start can arm it again.
                _ptzSessionTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }

            public event EventHandler OnTimeEvent;

            /// <summary>
            /// Runs on a thread-pool thread and passes null as the EventArgs.
            /// </summary>
            private void OnTimer(object state)
            {
                if (OnTimeEvent != null)
                    OnTimeEvent(this, null);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing && _ptzSessionTimer != null)
                {
                    _ptzSessionTimer.Dispose();
                    _ptzSessionTimer = null;
                }
            }
        }

        #endregion // PtzSessionTimer
    }
}
