/*
 * Detects user inactivity from keyboard and mouse window messages, warns the user before a
 * timeout, then reports the timeout. Start reads the Security option as minutes, derives a warning
 * point shortly before the timeout, and starts a repeating coarse timer plus a message filter on
 * the UI thread. Each coarse tick checks whether the warning or timeout moment falls within the
 * next 30 seconds and, if so, arms a one-shot timer for the exact remainder. Relevant input resets
 * the latest activity time, stops the one-shot timers and withdraws a given warning. State moves
 * under a shared lock, and a system clock change triggers Stop and then Start.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Timers;
using Timer = System.Timers.Timer;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers.UserActivity
{
    /// <summary>
    /// As an IMessageFilter it sees WinForms messages before they are dispatched; PreFilterMessage
    /// always returns false, so input is observed and never swallowed.
    /// </summary>
    internal class UserActivityMonitor : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Receives _warningTimeBeforeRestart, the time left between the warning and the timeout,
        /// and is invoked while the state lock is held.
        /// </summary>
        internal delegate void InactivityWarningCallback(TimeSpan warningTimeout);

        /// <summary>
        /// Invoked when a given warning is withdrawn, either by new user activity or by Stop.
        /// </summary>
        internal delegate void InactivityWarningCancelledCallback();

        /// <summary>
        /// Receives the computed timeout moment, latest activity time plus the inactivity timeout.
        /// </summary>
        internal delegate void InactivityTimeoutCallback(DateTime timeoutTime);

        /// <summary>
        /// These are the states the user activity monitor can be in. The UserActivityMonitor is initially stopped, and gets
        /// Running when started and Stopped when stopped, etc. The transition system is:
        /// 
        /// graph LR
        ///     Stopped --> Running --> WarningGiven -->  Restarting
        ///     Running --> stopped_state [ Stopped ]
        ///     WarningGiven   --> stopped_state [ Stopped ]
        ///     Running    --> Restarting 
        ///     Restarting --> stopped_state [ Stopped ]
        /// </summary>
        private enum State
        {
            Stopped,
            Running,
            /// <summary>
            /// Entered only from Running in GiveWarning; CancelWarning moves it back to Running.
            /// </summary>
            WarningGiven,
            /// <summary>
            /// Entered only from WarningGiven in RequestRestart; Stop and Restart leave it
            /// unchanged, and only Start sets the state back to Running.
            /// </summary>
            Restarting,
        }

        /// <summary>
        /// The list of window messages that we care about when monitoring user activity.
        /// </summary>
        private enum Win32Message
        {
            WM_KEYDOWN = 0x0100,

            WM_KEYUP = 0x0101,

            /// <summary>
            /// Counted as activity only when DetectMouseMovement is set and the cursor position
            /// actually differs from the last one seen.
            /// </summary>
            WM_MOUSEMOVE = 0x0200,

            WM_LBUTTONDOWN = 0x0201,

            WM_LBUTTONUP = 0x0202,

            WM_LBUTTONDBLCLK = 0x0203,

            WM_RBUTTONDOWN = 0x0204,

            WM_RBUTTONUP = 0x0205,

            WM_RBUTTONDBLCLK = 0x0206,

            WM_MBUTTONDOWN = 0x0207,

            WM_MBUTTONUP = 0x0208,

            WM_MBUTTONDBLCLK = 0x0209,

            WM_MOUSEWHEEL = 0x020A,
        }

        private delegate void AddMessageFilterDelegate();

        private delegate void RemoveMessageFilterDelegate();

        /// <summary>
        /// Polling period of the repeating timer, and also the look-ahead window within which the
        /// exact one-shot timers are armed.
        /// </summary>
        private readonly TimeSpan _lowPrecisionTimerInterval = new TimeSpan(0, 0, 30);

        private readonly TimeSpan _postCallbackDelay = new TimeSpan(0, 0, 10);

        private State _currentState;

        [NotNull]
        private IControllerManager _controllerManager;

        private bool _detectMouseMovement;

        /// <summary>
        /// Serializes state transitions; Restart calls Stop and Start while holding it, which works
        /// because Monitor locks are re-entrant on the same thread.
        /// </summary>
        private object _stateLock = new object();

        /// <summary>
        /// Starts at the default point (0,0); used to ignore WM_MOUSEMOVE messages that report no
        /// real movement.
        /// </summary>
        private Point _latestMousePosition;
        /// <summary>
        /// Wall-clock time of the last input; warning and timeout moments are computed from it,
        /// which is why a system clock change forces a restart.
        /// </summary>
        private DateTime _latestActivityTime;

        private Timer _lowPrecisionTimer;
        private Timer _highPrecisionWarningTimer;
        private Timer _highPrecisionTimeoutTimer;

        private TimeSpan _inactivityWarningTimeout;
        private TimeSpan _inactivityTimeout;
        /// <summary>
        /// One minute or 15 seconds, chosen by GetUserActivityTimeoutValues and passed to the
        /// warning callback.
        /// </summary>
        private TimeSpan _warningTimeBeforeRestart;

        private InactivityWarningCallback _inactivityWarningCallback;
        private InactivityWarningCancelledCallback _inactivityWarningCancelledCallback;
        private InactivityTimeoutCallback _inactivityOccurredCallback;

        /// <summary>
        /// Whether mouse movement counts as user activity. Setting this flag requires less resource usage than stopping and
        /// restarting the UserActivityMonitor.
        /// </summary>
        public bool DetectMouseMovement
        {
            get { return _detectMouseMovement; }
            set { _detectMouseMovement = value; }
        }

        /// <summary>
        /// How long the user will have to do something before the inactivity warning is triggered. Setting this value will take
        /// effect right away rather than at the next start.
        /// </summary>
        public TimeSpan WarningTimeout
        {
            get { return _inactivityWarningTimeout; }
            set
            {
                // Negative values are clamped to zero; with zero the warning moment equals the
                // last activity time, so LowPrecisionTimer_Elapsed never arms the warning timer.
                if (value < TimeSpan.Zero)
                {
                    _inactivityWarningTimeout = TimeSpan.Zero;
                }
                else
                {
                    _inactivityWarningTimeout = value;
                }
            }
        }

        /// <summary>
        /// How long the user will have to do something before the end of the warning period, at which point the user is logged
        /// out. Setting this value will take effect right away rather than at the next start.
        /// </summary>
        public TimeSpan InactivityTimeout
        {
            get { return _inactivityTimeout; }
            set
            {
                if (value < TimeSpan.Zero)
                {
                    _inactivityTimeout = TimeSpan.Zero;
                }
                else
                {
                    _inactivityTimeout = value;
                }
            }
        }


        /// <summary>
        /// Creates the three timers without starting them; nothing is monitored until Start is
        /// called.
        /// </summary>
        internal UserActivityMonitor([NotNull] IControllerManager controllerManager, InactivityWarningCallback inactivityWarningCallback
          , InactivityWarningCancelledCallback inactivityWarningCancelledCallback, InactivityTimeoutCallback inactivityOccurredCallback)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;

            _latestActivityTime = DateTime.Now;

            _lowPrecisionTimer = new Timer();
            // The coarse timer repeats, while the two precise timers below fire once per arming.
            _lowPrecisionTimer.AutoReset = true;
            _lowPrecisionTimer.Interval = _lowPrecisionTimerInterval.TotalMilliseconds;
            _lowPrecisionTimer.Elapsed += LowPrecisionTimer_Elapsed;

            _highPrecisionWarningTimer = new Timer();
            _highPrecisionWarningTimer.AutoReset = false;
            _highPrecisionWarningTimer.Elapsed += HighPrecisionWarningTimer_Elapsed;

            _highPrecisionTimeoutTimer = new Timer();
            _highPrecisionTimeoutTimer.AutoReset = false;
            _highPrecisionTimeoutTimer.Elapsed += HighPrecisionTimeoutTimer_Elapsed;

            _inactivityWarningCallback = inactivityWarningCallback;
            _inactivityWarningCancelledCallback = inactivityWarningCancelledCallback;
            _inactivityOccurredCallback = inactivityOccurredCallback;

            // The static event keeps this instance reachable until Dispose unsubscribes.
            SystemEvents.TimeChanged += SystemEvents_TimeChanged;
        }

        /// <summary>
        /// Unsubscribes first so a clock change cannot restart monitoring during teardown, then
        /// Stop removes the filter before the timers are disposed.
        /// </summary>
        public void Dispose()
        {
            SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
            Stop();
            _lowPrecisionTimer.Dispose();
            _highPrecisionWarningTimer.Dispose();
            _highPrecisionTimeoutTimer.Dispose();
        }

        /// <summary>
        /// If the option yields zero for both timeouts, it returns early without starting timers or
        /// changing the state.
        /// </summary>
        public void Start()
        {
            GetUserActivityTimeoutValues(out var newWarningTimeout, out var newInactiviyTimeout);

            WarningTimeout = newWarningTimeout;
            InactivityTimeout = newInactiviyTimeout;

            // If both timeouts are zero we have nothing left to be done.
            if (newWarningTimeout == TimeSpan.Zero && newInactiviyTimeout == TimeSpan.Zero)
            {
                return;
            }

            lock (_stateLock)
            {
                // An enabled coarse timer means monitoring already runs, so the filter is not
                // added a second time.
                if (!_lowPrecisionTimer.Enabled)
                {
                    _lowPrecisionTimer.Interval = _lowPrecisionTimerInterval.TotalMilliseconds;

                    // Even though it might not be time to give the warning yet, we don't want to get our first timer callback until
                    // shortly after the inactivityTimeout might occur, so we reduce the timer interval in this case. Similarly, we
                    // want to start monitoring shortly after the inactivityWarningTimeout might occur.
                    if (_lowPrecisionTimer.Interval > _inactivityTimeout.TotalMilliseconds && _inactivityTimeout.TotalMilliseconds > 0)
                    {
                        // Halving makes the first tick land inside the window. With option values
                        // in whole minutes the smallest timeout is 60 s and warning 45 s, both
                        // above 30 s, so the interval stays at 30 s; only smaller timeouts halve
                        // it, e.g. 20 s gives 10 s.
                        _lowPrecisionTimer.Interval = _inactivityTimeout.TotalMilliseconds / 2;
                    }

                    if (_lowPrecisionTimer.Interval > _inactivityWarningTimeout.TotalMilliseconds && _inactivityWarningTimeout.TotalMilliseconds > 0)
                    {
                        _lowPrecisionTimer.Interval = _inactivityWarningTimeout.TotalMilliseconds / 2;
                    }

                    // Resets the baseline so the countdown runs from this start and not from
                    // construction or earlier activity.
                    _latestActivityTime = DateTime.Now;
                    _lowPrecisionTimer.Start();

                    AddMessageFilterOnUiThread();
                }

                // Set even when the timer was already running, so a WarningGiven or Restarting
                // state becomes Running here.
                _currentState = State.Running;
            }
        }

        /// <summary>
        /// Timers and the filter are touched only if monitoring was started; a WarningGiven state
        /// first returns to Running through CancelWarning, firing its callback, and then ends as
        /// Stopped.
        /// </summary>
        public void Stop()
        {
            lock (_stateLock)
            {
                if (_lowPrecisionTimer.Enabled)
                {
                    RemoveMessageFilterOnUiThread();
                    _lowPrecisionTimer.Stop();
                    StopHighPrecisionTimers();
                }

                CancelWarning();

                if (_currentState == State.Running)
                {
                    _currentState = State.Stopped;
                }
            }
        }

        /// <summary>
        /// Acts only in Running; Start rereads the option, so new timeout values and a fresh
        /// activity baseline take effect.
        /// </summary>
        private void Restart()
        {
            lock (_stateLock)
            {
                if (_currentState == State.Running)
                {
                    Stop();
                    Start();
                }
            }
        }


        /// <summary>
        /// AddMessageFilter applies to the message loop of the calling thread, so the call is
        /// routed through the WPF application's Dispatcher to the UI thread.
        /// </summary>
        private void AddMessageFilterOnUiThread()
        {
            System.Windows.Application.Current.Dispatcher.InvokeOrCall((Action)(() =>
            {
                System.Windows.Forms.Application.AddMessageFilter(this);
            }));
        }

        private void RemoveMessageFilterOnUiThread()
        {
            System.Windows.Application.Current.Dispatcher.InvokeOrCall((Action)(() =>
            {
                System.Windows.Forms.Application.RemoveMessageFilter(this);
            }));
        }


        /// <summary>
        /// Runs on a timer thread without the lock. Example: last activity 10:00:00 with a 9-minute
        /// warning gives 10:09:00; a tick at 10:08:40 finds it inside the 30-second window and arms
        /// the warning timer for 20,000 ms.
        /// </summary>
        private void LowPrecisionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // If we're doing something about to cause an inactivity timeout we want to know about it at a higher precision, so we
            // start a timer for the exact remaining interval before the inactivity timeout or warning will happen.
            DateTime now = DateTime.Now;

            DateTime warningTime = _latestActivityTime + _inactivityWarningTimeout;
            DateTime timeoutTime = _latestActivityTime + _inactivityTimeout;

            DateTime lowPrecisionTimerTrigger = now + _lowPrecisionTimerInterval;

            // Moments already past are skipped, so a zero timeout or warning never arms a timer.
            if (warningTime > now && warningTime <= lowPrecisionTimerTrigger)
            {
                _highPrecisionWarningTimer.Interval = (warningTime - now).TotalMilliseconds;
                _highPrecisionWarningTimer.Start();
            }

            if (timeoutTime > now && timeoutTime <= lowPrecisionTimerTrigger)
            {
                _highPrecisionTimeoutTimer.Interval = (timeoutTime - now).TotalMilliseconds;
                _highPrecisionTimeoutTimer.Start();
            }
        }

        private void HighPrecisionWarningTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            GiveWarning();
        }

        private void HighPrecisionTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RequestRestart();
        }


        /// <summary>
        /// The Running check makes repeated firing produce a single warning until it is cancelled.
        /// </summary>
        private void GiveWarning()
        {
            lock (_stateLock)
            {
                if (_currentState == State.Running)
                {
                    _inactivityWarningCallback.Invoke(_warningTimeBeforeRestart);
                    _currentState = State.WarningGiven;
                }
            }
        }

        /// <summary>
        /// Called both on user activity and on Stop; outside WarningGiven it does nothing.
        /// </summary>
        private void CancelWarning()
        {
            lock (_stateLock)
            {
                if (_currentState == State.WarningGiven)
                {
                    _inactivityWarningCancelledCallback();
                    _currentState = State.Running;
                }
            }
        }

        /// <summary>
        /// Only a warned monitor may time out; activity after the warning has already moved the
        /// state back to Running, which blocks the timeout.
        /// </summary>
        private void RequestRestart()
        {
            lock (_stateLock)
            {
                if (_currentState != State.WarningGiven)
                {
                    return;
                }
                else
                {
                    _currentState = State.Restarting;
                }
            }

            DateTime timeoutTime = _latestActivityTime + _inactivityTimeout;

            // Invoked after the lock is released.
            _inactivityOccurredCallback(timeoutTime);
        }

        /// <summary>
        /// Runs on the UI thread for each counted message; stopping the one-shot timers drops
        /// pending firings, and the next coarse tick re-arms them from the new baseline.
        /// </summary>
        private void SignalUserActivity()
        {
            _latestActivityTime = DateTime.Now;
            StopHighPrecisionTimers();
            CancelWarning();
        }

        private void StopHighPrecisionTimers()
        {
            if (_highPrecisionWarningTimer.Enabled)
            {
                _highPrecisionWarningTimer.Stop();
            }

            if (_highPrecisionTimeoutTimer.Enabled)
            {
                _highPrecisionTimeoutTimer.Stop();
            }
        }


        /// <summary>
        /// Example: 30 minutes gives a 29-minute warning with 1 minute before restart; 2 minutes
        /// gives 1:45 with 15 s; zero, negative, a missing option or an exception gives zero for
        /// both, and then _warningTimeBeforeRestart keeps its previous value.
        /// </summary>
        private void GetUserActivityTimeoutValues(out TimeSpan warningTimeout, out TimeSpan inactivityTimeout)
        {
            try
            {
                inactivityTimeout = TimeSpan.Zero;
                if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId.Security) is IntegerOption timeoutInMinutesOption)
                {
                    if (timeoutInMinutesOption.Value > 0)
                    {
                        inactivityTimeout = TimeSpan.FromMinutes(timeoutInMinutesOption.Value);
                    }
                }
            }
            catch
            {
                inactivityTimeout = TimeSpan.Zero;
            }

            try
            {
                if (inactivityTimeout >= TimeSpan.FromMinutes(5))
                {
                    _warningTimeBeforeRestart = TimeSpan.FromMinutes(1);
                    warningTimeout = inactivityTimeout - _warningTimeBeforeRestart;
                }
                else if (inactivityTimeout > TimeSpan.Zero)
                {
                    _warningTimeBeforeRestart = TimeSpan.FromSeconds(15);
                    warningTimeout = inactivityTimeout - _warningTimeBeforeRestart;
                }
                else
                {
                    warningTimeout = TimeSpan.Zero;
                }
            }
            catch
            {
                warningTimeout = TimeSpan.Zero;
            }
        }

        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // Since we use the system clock to work out timeouts, changing the time will mess things up, so we just restart
            // completely instead.
            Restart();
        }


        /// <summary>
        /// Handles key-down/up, button-down/up and wheel messages; double-click messages fall
        /// through to default and do not count.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            Win32Message messageNumber = (Win32Message)m.Msg;

            switch (messageNumber)
            {
                case Win32Message.WM_KEYDOWN:
                case Win32Message.WM_KEYUP:
                case Win32Message.WM_LBUTTONDOWN:
                case Win32Message.WM_LBUTTONUP:
                case Win32Message.WM_RBUTTONDOWN:
                case Win32Message.WM_RBUTTONUP:
                case Win32Message.WM_MBUTTONDOWN:
                case Win32Message.WM_MBUTTONUP:
                case Win32Message.WM_MOUSEWHEEL:
                    SignalUserActivity();
                    break;

                case Win32Message.WM_MOUSEMOVE:
                    // Comparing with the stored position keeps repeated WM_MOUSEMOVE messages
                    // without real movement from resetting the countdown.
                    if (_detectMouseMovement && System.Windows.Forms.Cursor.Position != _latestMousePosition)
                    {
                        SignalUserActivity();
                        _latestMousePosition = System.Windows.Forms.Cursor.Position;
                    }
                    break;

                default:
                    break;
            }

            return false;
        }
    }
}
