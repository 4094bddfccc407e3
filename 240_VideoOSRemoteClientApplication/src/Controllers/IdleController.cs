/*
 * Detects whether the user is idle by watching keyboard and mouse-button input in the WinForms
 * message loop and sampling it from a background thread. PreFilterMessage stamps the time of each
 * relevant input under a lock, while a BackgroundWorker compares that stamp every 500 ms with the
 * one it read on the previous pass. An unchanged stamp moves the state to Idle and a changed one
 * moves it back to Active, and each real transition raises OnIdleStateChanged. The first
 * subscriber installs the filter and starts the worker, and removing the last subscriber stops
 * both.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;
    
    public class IdleController : IMessageFilter, IDisposable
    {
        public enum IdleState
        {
            Idle,
            Active
        }
        
        public delegate void IdleStateChangedEventHandler(object sender, IdleStateEventArgs e);
        
        /// <summary>
        /// Windows message identifiers; PreFilterMessage only acts on the key up/down, button
        /// up/down and wheel values, so mouse moves and character messages never count as activity.
        /// </summary>
        private enum Win32Message
        {
            WM_MOUSEMOVE = 0x00000200,
            WM_KEYFIRST = 0x00000100,
            WM_KEYUP = 0x00000101,
            WM_CHAR = 0x00000102,
            WM_DEADCHAR = 0x00000103,
            WM_SYSKEYDOWN = 0x00000104,
            WM_SYSKEYUP = 0x00000105,
            WM_SYSCHAR = 0x00000106,
            WM_SYSDEADCHAR = 0x00000107,
            WM_MOUSEFIRST = WM_MOUSEMOVE,
            WM_KEYDOWN = WM_KEYFIRST,
            WM_LBUTTONDOWN = 0x00000201,
            WM_LBUTTONUP = 0x00000202,
            WM_LBUTTONDBLCLK = 0x00000203,
            WM_RBUTTONDOWN = 0x00000204,
            WM_RBUTTONUP = 0x00000205,
            WM_RBUTTONDBLCLK = 0x00000206,
            WM_MBUTTONDOWN = 0x00000207,
            WM_MBUTTONUP = 0x00000208,
            WM_MBUTTONDBLCLK = 0x00000209,
            WM_MOUSEWHEEL = 0x0000020A,
        }


        /// <summary>
        /// Starts Active, so the first transition that can fire is Active to Idle.
        /// </summary>
        private IdleState _idleState = IdleState.Active;
        private static IdleController _instance;

        /// <summary>
        /// Created lazily on first access through the private constructor.
        /// </summary>
        public static IdleController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IdleController();
                }

                return _instance;
            }
        }

        private readonly object _lastActivityLockObject = new object();
        private BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Counts subscribed handlers; the 0 to 1 and 1 to 0 changes start and stop monitoring.
        /// </summary>
        private int _clientCount;
        private IdleStateChangedEventHandler _onIdleStateChanged;
        private DateTime _lastActivity;
        private readonly object _idleStateLockObject = new object();
        /// <summary>
        /// Volatile because the UI thread clears it while the worker loop reads it.
        /// </summary>
        private volatile bool _running;

        /// <summary>
        /// When false, every sample takes the Active branch, so the state cannot become Idle.
        /// </summary>
        public bool CanIdle { get; set; }

        public IdleState CurrentIdleState
        {
            get
            {
                lock (_idleStateLockObject)
                {
                    return _idleState;
                }
            }
        }

        public event IdleStateChangedEventHandler OnIdleStateChanged
        {
            add
            {
                _onIdleStateChanged += value;
                _clientCount += 1;

                // Only the first subscriber sets up the filter and a fresh worker; later
                // subscribers just join the delegate.
                if (_clientCount == 1)
                {
                    Application.AddMessageFilter(this);

                    _backgroundWorker = new BackgroundWorker();
                    _backgroundWorker.DoWork += _backgroundWorker_DoWork;
                    _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

                    _running = true;

                    _backgroundWorker.RunWorkerAsync();
                }
            }
            remove
            {
                _onIdleStateChanged -= value;
                _clientCount -= 1;

                // The loop sees the cleared flag after its current sleep and ends, which then
                // triggers RunWorkerCompleted.
                if (_clientCount == 0)
                {
                    _running = false;

                    Application.RemoveMessageFilter(this);
                }
            }
        }

        private IdleController()
        {
            _lastActivity = DateTime.UtcNow;
            CanIdle = true;
        }

        private DateTime LastActivity
        {
            get
            {
                lock (_lastActivityLockObject)
                {
                    return _lastActivity;
                }
            }
        }

        /// <summary>
        /// Returns false so every message still reaches normal dispatch; the filter only records
        /// the time.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            switch ((Win32Message) m.Msg)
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
                    // Locked because the worker thread reads this timestamp through LastActivity.
                    lock (_lastActivityLockObject)
                    {
                        _lastActivity = DateTime.UtcNow;
                    }
                    
                    break;
            }
            
            return false;
        }
        
        public void Dispose()
        {
            Application.RemoveMessageFilter(this);
            _running = false;
        }
        
        /// <summary>
        /// Detaches the handlers so the finished worker no longer calls back into this instance.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _backgroundWorker.DoWork -= _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted -= _backgroundWorker_RunWorkerCompleted;
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Seeds the comparison, so a first pass with no new input already finds the timestamps
            // equal.
            DateTime oldActivity = LastActivity;

            while (_running)
            {
                DateTime lastActivity = LastActivity;

                // Example: a key press at 0.7 s changes the stamp, so the sample at 1.0 s moves
                // the state to Active; with no further input, the sample at 1.5 s sees an
                // unchanged stamp and moves it to Idle.
                if (lastActivity.CompareTo(oldActivity) == 0 && CanIdle)
                {
                    HandleStateChange(IdleState.Active, IdleState.Idle);
                }
                else
                {
                    HandleStateChange(IdleState.Idle, IdleState.Active);
                }

                oldActivity = lastActivity;

                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Changes state only when the current state matches the one required, so repeated samples
        /// in the same state raise no further events.
        /// </summary>
        private void HandleStateChange(IdleState requiredCurrentState, IdleState newState)
        {
            bool stateChanged = false;
            
            lock (_idleStateLockObject)
            {
                if (_idleState == requiredCurrentState)
                {
                    _idleState = newState;
                    stateChanged = true;
                }
            }

            // Raised outside the lock and on the worker thread, so handlers that touch UI must
            // marshal back to it themselves.
            if (stateChanged && _onIdleStateChanged != null)
            {
                _onIdleStateChanged(this, new IdleStateEventArgs(newState));
            }
        }
    }
}
