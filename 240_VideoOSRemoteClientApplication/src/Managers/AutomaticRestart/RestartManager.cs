/*
 * Restarts the client process when a login time profile expires, when the user is inactive, or at
 * logout. A UserActivityMonitor raises callbacks that show or cancel the inactivity warning and
 * trigger the restart. Two one-shot timers schedule the login-expiration warning and the expiry
 * itself. Registered logout preventers pause inactivity monitoring while any of them reports
 * PreventsLogout. Every restart goes through FireRestartingEvent, which raises Restarting and
 * tears down UI state on the dispatcher. PostRestarting then saves state, logs out, disposes the
 * controller manager, launches a new process with the same arguments and kills the current one,
 * with timers as fallbacks in case a step hangs.
 */
namespace VideoOS.RemoteClient.Application.Managers.AutomaticRestart
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using Microsoft.Extensions.Logging;
    using resources;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
    using VideoOS.RemoteClient.Application.Managers.UserActivity;
    using VideoOS.RemoteClient.Application.Notifications;
    using VideoOS.UI.Common.WPF.Annotations;
    using VideoOS.Shared;
    using Timer = System.Timers.Timer;
    using VideoOS.Utilities.Validation;

    internal class RestartManager : IDisposable
    {
        /// <summary>
        /// Ten-second fallback: FireRestartingEvent starts the post-restarting timer with this
        /// delay, so PostRestarting still runs if the direct call is blocked by a Restarting
        /// handler or by the UI dispatch.
        /// </summary>
        private readonly TimeSpan _afterRestartingDelay = new TimeSpan(0, 0, 10);
        /// <summary>
        /// Five seconds after PostRestarting begins, the process is relaunched and killed even if
        /// the shutdown steps have not finished.
        /// </summary>
        private readonly TimeSpan _restartingProcessDelay = new TimeSpan(0, 0, 5);
        /// <summary>
        /// The lead time between the expiration warning and the expiry. The warning text also uses
        /// this value as its countdown.
        /// </summary>
        private readonly TimeSpan _warningBeforeRestartInterval;
        /// <summary>
        /// Serializes PostRestarting between the direct call and the fallback timer.
        /// </summary>
        private object _afterRestartingEventLock = new object();
        private string _projectFile;
        /// <summary>
        /// DateTime.MaxValue in both expiration fields means no expiry is scheduled.
        /// </summary>
        private DateTime _loginExpirationWarningTime = DateTime.MaxValue;
        private DateTime _loginExpirationTime = DateTime.MaxValue;
        [NotNull]
        private IControllerManager _controllerManager;
        private UserActivityMonitor _userActivityMonitor;
        private ProcessRestarter _processRestarter;
        private RestartReason _reason;
        private Guid _userInacvitityWarningId;
        private Guid _loginExpirationWarningId;
        private Timer _loginExpirationWarningTimer;
        private Timer _loginExpirationTimer;
        private Timer _postRestartingTimer;
        private Timer _restartProcessTimer;
        /// <summary>
        /// Set by Start and cleared by Stop. It is volatile so a write is seen by other threads
        /// without a lock.
        /// </summary>
        private volatile bool _isStarted;
        /// <summary>
        /// Cached result of HasChildPreventingLogout, written only by UpdatePreventsLogout.
        /// </summary>
        private bool _logoutCurrentlyPrevented = false;
        private List<IPreventsLogout> _logoutPreventers = new List<IPreventsLogout>();

        internal event EventHandler<RestartingEventArgs> Restarting;
        internal event EventHandler<PreventsLogoutStateChangedEventArgs> PreventsLogoutStateChanged;

        private System.Globalization.CultureInfo _selectedCulture;
        /// <summary>
        /// Set just before PostRestarting disposes the controller manager, so any later Dispose
        /// call on this manager returns without touching the timers or the monitor.
        /// </summary>
        private bool _skipRestartManagerDispose;

        /// <summary>
        /// All timers are created as one-shot (AutoReset false) and the monitor callbacks are wired
        /// up, but nothing runs until Start or SetLoginExpirationTime is called. The two expiration
        /// timers get their intervals only when an expiry is scheduled.
        /// </summary>
        internal RestartManager([NotNull] IControllerManager controllerManager, System.Globalization.CultureInfo selectedCulture)
        {
            controllerManager.NullCheck();

            _warningBeforeRestartInterval = ClientApplicationConfiguration.RestartManagerWarningBeforeRestartInterval;
            _controllerManager = controllerManager;
            _selectedCulture = selectedCulture;

            _processRestarter = new ProcessRestarter();
            UserActivityMonitor.InactivityWarningCallback inactivityCallback = InactivityWarningCallback;
            UserActivityMonitor.InactivityWarningCancelledCallback cancelWarningCallback = InactivityWarningCancelledCallback;
            UserActivityMonitor.InactivityTimeoutCallback restartCallback = InactivityOccurredCallback;
            _userActivityMonitor = new UserActivityMonitor(_controllerManager, inactivityCallback, cancelWarningCallback, restartCallback);

            _postRestartingTimer = new Timer();
            _postRestartingTimer.AutoReset = false;
            _postRestartingTimer.Interval = _afterRestartingDelay.TotalMilliseconds;
            _postRestartingTimer.Elapsed += PostRestartingTimer_Elapsed;

            _restartProcessTimer = new Timer();
            _restartProcessTimer.AutoReset = false;
            _restartProcessTimer.Interval = _restartingProcessDelay.TotalMilliseconds;
            _restartProcessTimer.Elapsed += RestartProcessTimer_Elapsed;

            _loginExpirationWarningTimer = new Timer();
            _loginExpirationWarningTimer.AutoReset = false;
            _loginExpirationWarningTimer.Elapsed += LoginExpirationWarningTimer_Elapsed;

            _loginExpirationTimer = new Timer();
            _loginExpirationTimer.AutoReset = false;
            _loginExpirationTimer.Elapsed += LoginExpirationTimer_Elapsed;
        }

        /// <summary>
        /// Skipped entirely once PostRestarting has begun disposing the controller manager.
        /// </summary>
        public void Dispose()
        {
            if (_skipRestartManagerDispose)
            {
                return;
            }

            _postRestartingTimer.Elapsed -= PostRestartingTimer_Elapsed;
            _restartProcessTimer.Elapsed -= RestartProcessTimer_Elapsed;
            _loginExpirationWarningTimer.Elapsed -= LoginExpirationWarningTimer_Elapsed;
            _loginExpirationTimer.Elapsed -= LoginExpirationTimer_Elapsed;

            _userActivityMonitor.Dispose();
            _restartProcessTimer.Dispose();
            _postRestartingTimer.Dispose();
        }

        /// <summary>
        /// Returns the value cached by the last UpdatePreventsLogout.
        /// </summary>
        public bool PreventsLogout => _logoutCurrentlyPrevented;

        /// <summary>
        /// A duplicate registration is ignored. The new preventer's state is applied at once, so
        /// one that already prevents logout stops inactivity monitoring on registration.
        /// </summary>
        public void RegisterLogoutPreventer(IPreventsLogout preventer)
        {
            if (!_logoutPreventers.Contains(preventer))
            {
                _logoutPreventers.Add(preventer);
                preventer.PreventsLogoutStateChanged += Preventer_PreventsLogoutStateChanged;
                UpdatePreventsLogout();
            }
        }

        /// <summary>
        /// Unsubscribes before removing and then recomputes, so removing the last active preventer
        /// restarts monitoring if the manager is started.
        /// </summary>
        public void RemoveLogoutPreventer(IPreventsLogout preventer)
        {
            if (_logoutPreventers.Contains(preventer))
            {
                preventer.PreventsLogoutStateChanged -= Preventer_PreventsLogoutStateChanged;
                _logoutPreventers.Remove(preventer);
                UpdatePreventsLogout();
            }
        }

        private void Preventer_PreventsLogoutStateChanged(object sender, PreventsLogoutStateChangedEventArgs e)
        {
            UpdatePreventsLogout();
        }

        /// <summary>
        /// Compares the cached state with the current one. Only while started does a transition
        /// toggle the monitor: prevented to free starts it, free to prevented stops it. The event
        /// fires only on a change, and the cache is written after the event, so handlers must read
        /// the new state from the event args, because PreventsLogout still returns the old value
        /// while they run.
        /// </summary>
        private void UpdatePreventsLogout()
        {
            var oldPreventsLogoutState = _logoutCurrentlyPrevented;
            var newPreventsLogoutState = HasChildPreventingLogout;

            if (_isStarted)
            {
                if (oldPreventsLogoutState && !newPreventsLogoutState)
                {
                    // Previously logout was prevented but is no longer
                    _userActivityMonitor.Start();
                }
                else if (!oldPreventsLogoutState && newPreventsLogoutState)
                {
                    // Previously logout was not prevented but now it is
                    _userActivityMonitor.Stop();
                }
            }

            if (newPreventsLogoutState != oldPreventsLogoutState)
            {
                OnPreventsLogoutStateChanged(new PreventsLogoutStateChangedEventArgs(newPreventsLogoutState));
            }

            _logoutCurrentlyPrevented = newPreventsLogoutState;
        }

        /// <summary>
        /// True when any registered preventer reports PreventsLogout; false for an empty list.
        /// </summary>
        private bool HasChildPreventingLogout
        {
            get
            {
                var preventing = _logoutPreventers.Where(preventer => preventer.PreventsLogout);
                return preventing.Any();
            }
        }

        private void OnPreventsLogoutStateChanged(PreventsLogoutStateChangedEventArgs e)
        {
            var handler = PreventsLogoutStateChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The manager is marked started even when a preventer blocks logout, so monitoring begins
        /// later when UpdatePreventsLogout sees the block end.
        /// </summary>
        internal void Start()
        {
            _isStarted = true;

            if (PreventsLogout)
            {
                return;
            }

            _userActivityMonitor.Start();
        }

        /// <summary>
        /// Besides stopping the monitor, this removes any shown expiration warning and stops both
        /// expiration timers.
        /// </summary>
        internal void Stop()
        {
            _userActivityMonitor.Stop();
            StopLoginExpirationTimers();
            _isStarted = false;
        }

        /// <summary>
        /// Replaces any earlier schedule: the old warning message is removed and the timers are
        /// stopped before the new times are computed.
        /// </summary>
        internal void SetLoginExpirationTime(DateTime loginExpirationTime)
        {
            StopLoginExpirationTimers();
            StartLoginExpirationTimers(loginExpirationTime);
        }

        private void StartLoginExpirationTimers(DateTime loginExpirationTime)
        {
            // Starting here means the inactivity monitor runs too, unless a preventer blocks
            // logout.
            Start();

            // The times are compared with UtcNow, so the expiration time is treated as UTC.
            var now = DateTime.UtcNow;

            // With a 5-minute warning interval and expiry 30 minutes from now, the warning timer
            // fires at 25 minutes and the expiry timer at 30 minutes. With expiry 3 minutes away,
            // the warning point has already passed, so the warning is shown at once and the expiry
            // timer fires at 3 minutes.
            _loginExpirationWarningTime = loginExpirationTime - _warningBeforeRestartInterval;
            _loginExpirationTime = loginExpirationTime;

            // An expiry at or before now restarts straight away, and the later check (greater than
            // now) then schedules no timers. DateTime.MaxValue schedules nothing.
            if (loginExpirationTime <= now)
            {
                FireRestartingEvent(RestartReason.TimeProfileExpired, loginExpirationTime);
            }

            if (_loginExpirationTime < DateTime.MaxValue && _loginExpirationTime > now)
            {
                if (_loginExpirationWarningTime > now)
                {
                    var timeSpan = _loginExpirationWarningTime - now;
                    _loginExpirationWarningTimer.Interval = timeSpan.TotalMilliseconds;
                    _loginExpirationWarningTimer.Start();
                }
                else
                {
                    ShowWarning(RestartReason.TimeProfileExpired, _warningBeforeRestartInterval);
                }

                var timeSpan2 = _loginExpirationTime - now;

                _loginExpirationTimer.Interval = timeSpan2.TotalMilliseconds;
                _loginExpirationTimer.Start();
            }
        }

        /// <summary>
        /// Does not reset the stored warning and expiry times; StartLoginExpirationTimers
        /// overwrites them.
        /// </summary>
        private void StopLoginExpirationTimers()
        {
            if (_loginExpirationWarningId != Guid.Empty)
            {
                _controllerManager.ClientMessageController.RemoveMessage(_loginExpirationWarningId);
                _loginExpirationWarningId = Guid.Empty;
            }

            if (_loginExpirationTimer.Enabled)
            {
                _loginExpirationTimer.Stop();
            }

            if (_loginExpirationWarningTimer.Enabled)
            {
                _loginExpirationWarningTimer.Stop();
            }
        }

        private void LoginExpirationWarningTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ShowWarning(RestartReason.TimeProfileExpired, _warningBeforeRestartInterval);
        }

        private void LoginExpirationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            FireRestartingEvent(RestartReason.TimeProfileExpired, _loginExpirationTime);
        }

        private void InactivityWarningCallback(TimeSpan warningTimeout)
        {
            ShowWarning(RestartReason.UserInactivity, warningTimeout);
        }

        /// <summary>
        /// Sets the thread's UI culture so the Strings resources resolve in the selected culture.
        /// Times above 60 seconds are shown in whole minutes by integer division: 300 seconds shows
        /// as 5 minutes, 90 seconds as 1 minute, and 60 seconds stays 60 seconds.
        /// </summary>
        private void ShowWarning(RestartReason reason, TimeSpan warningTimeout)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = _selectedCulture;

            string message;
            var unit = Strings.SecondsText;
            var warningTime = (int)warningTimeout.TotalSeconds;

            if (warningTime > 60)
            {
                warningTime /= 60;
                unit = Strings.MinutesTest;
            }

            Guid id;

            if (reason == RestartReason.UserInactivity)
            {
                message = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Strings.UserInactivityWarningFormat,
                    OemResourceController.Instance.ProductNameString,
                    warningTime,
                    unit);

                // Each reason uses a fixed message id, which is stored so the cancel and stop
                // paths can remove that message.
                _userInacvitityWarningId = new Guid("29583233-65BC-4E80-B38C-CCA128043F6B");
                id = _userInacvitityWarningId;
            }
            else
            {
                message = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Strings.LoginExpirationWarningFormat,
                    OemResourceController.Instance.ProductNameString,
                    warningTime,
                    unit);

                _loginExpirationWarningId = new Guid("0AD6967D-28D9-4AC1-9719-4FC0C8731531");
                id = _loginExpirationWarningId;
            }

            _controllerManager.ClientMessageController.AddMessage(
                message,
                ClientMessagePriority.Normal,
                id,
                MessageType.Warning);
        }

        /// <summary>
        /// Does nothing when no inactivity warning is recorded.
        /// </summary>
        private void InactivityWarningCancelledCallback()
        {
            if (_userInacvitityWarningId != Guid.Empty)
            {
                _controllerManager.ClientMessageController.RemoveMessage(_userInacvitityWarningId);
                _userInacvitityWarningId = Guid.Empty;
            }
        }

        /// <summary>
        /// The only restart path that sets _projectFile, which ProcessRestarter passes on when the
        /// client is offline.
        /// </summary>
        public void RestartClientAtLogout(string projectFile)
        {
            _projectFile = projectFile;
            FireRestartingEvent(RestartReason.Logout, DateTime.UtcNow);
        }

        private void InactivityOccurredCallback(DateTime restartTime)
        {
            FireRestartingEvent(RestartReason.UserInactivity, restartTime);
        }

        /// <summary>
        /// The post-restarting timer starts before any handler runs, so a handler that blocks
        /// cannot stop the restart. The process is then marked as being killed and Restarting is
        /// raised synchronously. Teardown runs on the UI thread, and finally PostRestarting is
        /// called directly.
        /// </summary>
        private void FireRestartingEvent(RestartReason reason, DateTime restartTime)
        {
            LoginManager.ClearAutoLoginInLoginHistory();

            _reason = reason;
            _postRestartingTimer.Start();

            PreRestartingEvent();

            var handler = Restarting;
            if (handler != null)
            {
                var e = new RestartingEventArgs(reason, restartTime);
                handler(this, e);
            }

            try
            {
                // Dispatcher.Invoke blocks until the teardown finishes on the UI thread. Any
                // exception, such as there being no current application, is swallowed so the
                // restart continues.
                System.Windows.Application.Current.Dispatcher.Invoke(PostRestartingEventSynchronizedToUI);
            }
            catch
            {
            }

            PostRestarting(); // We want to run this task immediately ... timer is fallback
        }

        /// <summary>
        /// Casts to the concrete ApplicationController to set ProcessIsBeingKilled.
        /// </summary>
        private void PreRestartingEvent()
        {
            ApplicationController applicationController = _controllerManager.ApplicationController as ApplicationController;
            applicationController.ProcessIsBeingKilled = true;
        }

        /// <summary>
        /// Each step has its own try/catch so one failure does not skip the rest. The steps run in
        /// order: log, report logged-out state, clear configuration and system information, close
        /// extension plugins.
        /// </summary>
        private void PostRestartingEventSynchronizedToUI()
        {
            try
            {
                Application.Logger.LogDebug("Restart Manager is closing the application. Reason: {Reason}", _reason);
            }
            catch
            {
            }

            // Unsubscribe from login state changed events first so that nobody tries to restore user interface
            try
            {
                (_controllerManager.ApplicationController as ApplicationController).FireLoginStateChangedEvent(false);
            }
            catch
            {
            }

            try
            {
                _controllerManager.ApplicationController.Configuration = null;
            }
            catch
            {
            }

            try
            {
                _controllerManager.ApplicationController.SystemInformation = null;
            }
            catch
            {
            }

            // Close extension plugins
            try
            {
                (_controllerManager.ApplicationController as ApplicationController).CloseExtensionPlugins();
            }
            catch
            {
            }
        }

        /// <summary>
        /// RestartProcess ends by killing the current process, so the first caller normally never
        /// leaves the lock. The other caller, the direct call or the fallback timer, blocks here
        /// instead of running the teardown a second time.
        /// </summary>
        private void PostRestarting()
        {
            lock (_afterRestartingEventLock)
            {
                // Protection against application loss incase a strange error occurred while restarting components
                _restartProcessTimer.Start();

                // The shutdown steps are skipped when the controller manager is already disposed,
                // but the process is still restarted below. Each step runs in its own try/catch so
                // one failure does not skip the rest.
                if (!_controllerManager.IsDisposed)
                {
                    try
                    {
                        _controllerManager.MultiWindowController.MainUIWindowManager?.PersistWindowState.Save();
                    }
                    catch
                    {
                    }

                    try
                    {
                        _controllerManager.ApplicationController.StateManager.Save(true, false);
                    }
                    catch
                    {
                    }

                    try
                    {
                        _controllerManager.ServiceChannelController.Disconnect();
                    }
                    catch
                    {
                    }

                    try
                    {
                        (_controllerManager.ApplicationController as ApplicationController).JobManager?.Stop();
                    }
                    catch
                    {
                    }

                    try
                    {
                        _controllerManager.ServerCommandController.Logout(true);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // The flag is set right before disposal, so a Dispose call on this manager
                        // from then on returns early.
                        _skipRestartManagerDispose = true;
                        _controllerManager.Dispose();
                    }
                    catch
                    {
                    }
                }

                // Reached whether or not the shutdown steps ran or succeeded.
                _processRestarter.RestartProcess(_reason, _projectFile);
            }
        }

        private void PostRestartingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PostRestarting();
        }

        private void RestartProcessTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _processRestarter.RestartProcess(_reason, _projectFile);
        }

        /// <summary>
        /// Relaunches the current executable with rebuilt arguments and then kills the current
        /// process.
        /// </summary>
        private class ProcessRestarter
        {
            private object _restartLock = new object();

            internal void RestartProcess(RestartReason reason, string projectFile)
            {
                // Only one more thread at the time is allowed to call Kill
                lock (_restartLock)
                {
                    // The Kill in the finally block runs whether or not Process.Start succeeded,
                    // so a failed launch still ends this process.
                    var thisProcess = Process.GetCurrentProcess();
                    try
                    {
                        var startProcess = new ProcessStartInfo();
                        startProcess.FileName = thisProcess.MainModule.FileName;

                        var restartedAfterConverter = new RestartedAfterArgumentConverter();

                        // These arguments are dropped from the rebuilt command line; a new
                        // RestartedAfter argument is appended below for inactivity and
                        // time-profile restarts.
                        var excludeArguments = new[]
                                                {
                                                    "AutoLogin", "RestartedAfter", "Script"
                                                };
                        string cmdArg;
                        // When offline, the projectfile argument is replaced with the quoted path,
                        // or with "true" when the path is blank.
                        if (Application.ControllerManager.ApplicationController.IsOffline)
                        {
                            // During an OfflineRestart, specify a projectFile
                            Dictionary<string, string> replaceArguments = new Dictionary<string, string>();
                            if (!string.IsNullOrWhiteSpace(projectFile))
                            {
                                // no need to use ArgumentParserChars.DoubleQuote as it will be handled
                                // by the IndexOfWhiteSpace option - instead ensure no ArgumentParserChars.Quote ... ever
                                replaceArguments.Add("projectfile", "\"" + projectFile + "\"");
                            }
                            else
                            {
                                // if someone clears their project file while running - ensure that
                                // we are still offline by adding the projectfile with no value
                                replaceArguments.Add("projectfile", "true");
                            }
                            cmdArg = Application.Arguments.Clone(replaceArguments)
                                .BuildCommandLineArgs(excludeArguments: excludeArguments);
                        }
                        else
                        {
                            cmdArg = Application.Arguments
                                .BuildCommandLineArgs(excludeArguments: excludeArguments);
                        }

                        // Logout appends nothing. UserInactivity, for example, appends "
                        // -RestartedAfter UserInactivity".
                        cmdArg += restartedAfterConverter.BuildArgument(reason);

                        startProcess.Arguments = cmdArg;

                        Process.Start(startProcess);
                    }
                    catch (Exception e)
                    {
                        Application.Logger.LogError("ProcessRestarter could not restart application. Message: {ExceptionMessage}", e.Message);
                    }
                    finally
                    {
                        thisProcess.Kill();
                        thisProcess.WaitForExit(); // Required to prevent the application form restarting multiple times
                    }
                }
            }
        }
    }
}
