/*
 * Runs a caller-supplied login callback, either on a background thread or on the calling thread,
 * and reports the outcome through the Start, Connect, Cancel and Error events. ConnectThread is
 * the one path both entry points share: it sets the UI culture and marks a run as active. It then
 * posts Start to the WPF dispatcher, calls the callback, and picks cancel, connect or error from
 * the result and the cancel flag. CancelConnection acts only while a run is active, signalling
 * both the token source and a flag checked before and after the callback.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Utils.Threading;
using Application = System.Windows.Application;

namespace VideoOS.UI.Common.WPF
{
    /// <summary>
    /// Class for employ a separate thread to service logging in, this allowing UI to update
    /// </summary>
    internal sealed class LoginWorker : IDisposable
    {
        private readonly object _workerThreadLock = new object();
        private LoginCallback _loginCallback = null;
        private IConnectionInfo _connectionInfo = null;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Written by CancelConnection on the caller's thread and read on the login thread, hence
        /// volatile.
        /// </summary>
        private volatile bool _isCancelled = false;
        /// <summary>
        /// Set when ConnectThread begins and cleared by the first outcome handler whose event has
        /// subscribers, so only one of Connect, Cancel or Error is raised per run.
        /// </summary>
        private volatile bool _isConnectingOrOpeningProject = false;
        private Thread _workerThread;
        private CultureInfo _uiCulture;

        // Possible error information set by the thread so it is displayed after thread has ended
        private Exception _exception;
        /// <summary>
        /// Kept in a field because Connect and Error are raised later on the dispatcher and pass
        /// this result on.
        /// </summary>
        private DialogLoginResult _dialogLoginResult = null;

        /// <summary>
        /// When the Start event is raised after the connection has been started
        /// </summary>
        internal event EventHandler<EventArgs> Start;

        /// <summary>
        /// When the Connect event is raised after the connection has been established
        /// </summary>
        internal event EventHandler<ConnectEventArgs> Connect;

        /// <summary>
        /// When the Cancel event is raised after the connecting has been aborted manually
        /// </summary>
        internal event EventHandler<EventArgs> Cancel;

        /// <summary>
        /// When the Error event is raised after the connection thrown an error
        /// </summary>
        internal event EventHandler<ConnectionErrorEventArgs> Error;

        internal LoginWorker(LoginCallback loginCallback, IConnectionInfo connectionInfo, CultureInfo uiCulture)
        {
            _loginCallback = loginCallback;
            _connectionInfo = connectionInfo;
            _uiCulture = uiCulture;
        }

        /// <summary>
        /// Lets the callback or caller observe cancellation; an OperationCanceledException from the
        /// callback is reported as Cancel.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        private void OnStart()
        {
            if (Start != null)
            {
                Start(this, EventArgs.Empty);
            }
        }

        private void OnConnect()
        {
            lock (_workerThreadLock)
            {
                _workerThread = null;
            }
            // No dispatcher hop is needed here because ConnectThread already posts OnConnect to
            // the dispatcher.
            if (_isConnectingOrOpeningProject && Connect != null)
            {
                _isConnectingOrOpeningProject = false;
                // When the result asks for a dialog, its message and icon go into the event args
                // for the subscriber to show.
                if (_dialogLoginResult != null && _dialogLoginResult.ShowDialog)
                {
                    Connect(this, new ConnectEventArgs(_dialogLoginResult, _dialogLoginResult.Message, _dialogLoginResult.MessageBoxIcon));
                }
                else
                {
                    Connect(this, new ConnectEventArgs(_dialogLoginResult));
                }
            }
        }

        private void OnCancel()
        {
            lock (_workerThreadLock)
            {
                _workerThread = null;
            }
            if (_isConnectingOrOpeningProject && Cancel != null)
            {
                _isConnectingOrOpeningProject = false;
                // OnCancel may run on the login thread, so the event itself is routed through the
                // application dispatcher.
                Application.Current.Dispatcher.InvokeOrCall(new MethodInvoker(RaiseCancelEvent), DispatcherPriority.Normal);
            }
        }

        private void OnError()
        {
            lock (_workerThreadLock)
            {
                _workerThread = null;
            }
            if (_isConnectingOrOpeningProject && Error != null)
            {
                _isConnectingOrOpeningProject = false;
                // _exception must already be set by the caller, since RaiseErrorEvent reads it
                // when the dispatcher runs it.
                Application.Current.Dispatcher.InvokeOrCall(new MethodInvoker(RaiseErrorEvent), DispatcherPriority.Normal);
            }
        }

        private void RaiseCancelEvent()
        {
            Cancel(this, EventArgs.Empty);
        }

        private void RaiseErrorEvent()
        {
            Error(this, new ConnectionErrorEventArgs(_exception, _dialogLoginResult));
        }

        private void ConnectThread()
        {
            try
            {
                // A new thread does not take the caller's UI culture, so it is applied here for
                // text produced during login.
                System.Threading.Thread.CurrentThread.CurrentUICulture = _uiCulture;

                _isConnectingOrOpeningProject = true;
                // A cancel requested before this point is caught by the check below, before the
                // callback is called.
                Application.Current.Dispatcher.InvokeOrCall(new MethodInvoker(OnStart), DispatcherPriority.Normal);
                if (_isCancelled)
                {
                    OnCancel();
                    return;
                }

                // Blocks until the callback returns; a null result makes the next line throw,
                // which the general catch reports as Error.
                _dialogLoginResult = _loginCallback(_connectionInfo);

                // The cancel flag wins even when the login itself succeeded.
                if (_isCancelled || _dialogLoginResult.LoginResult == LoginResults.Cancelled)
                {
                    OnCancel();
                    return;
                }
                if (_dialogLoginResult.LoginResult == LoginResults.Successful)
                {
                    Application.Current.Dispatcher.InvokeOrCall(new MethodInvoker(OnConnect), DispatcherPriority.Normal);
                }
                else
                {
                    // Any result other than Successful or Cancelled is treated as an error, using
                    // the exception the result carries.
                    _exception = _dialogLoginResult.Exception;
                    Application.Current.Dispatcher.InvokeOrCall(new MethodInvoker(OnError), DispatcherPriority.Normal);
                }
            }
            catch (OperationCanceledException)
            {
                OnCancel();
            }
            catch (ThreadAbortException)
            {
                OnCancel();
            }
            catch (Exception ex)
            {
                // Any other failure, including one thrown by the callback, is reported as Error
                // with that exception.
                _exception = ex;
                OnError();
            }
        }

        /// <summary>
        /// Starts the login thread
        /// </summary>
        internal void OpenConnectionAsync()
        {
            try
            {
                _workerThread = new Thread(new ThreadStart(ConnectThread));
                _workerThread.Name = "Login Thread";
                // A background thread does not keep the process alive if the application exits
                // mid-login.
                _workerThread.IsBackground = true;
                _workerThread.Start();
            }
            catch (Exception ex)
            {
                // A failure to create or start the thread goes through the same error path as a
                // failed login.
                _exception = ex;
                OnError();
            }
        }

        /// <summary>
        /// Starts the login thread
        /// </summary>
        internal void OpenConnectionSync()
        {
            // Runs the whole login on the caller's thread and returns only when it ends; outcome
            // events still use the dispatcher.
            ConnectThread();
        }
        /// <summary>
        /// Cancels the connection thread, if it is running
        /// </summary>
        internal void CancelConnection()
        {
            // Calls made when no run is active are ignored.
            if (_isConnectingOrOpeningProject)
            {
                _cancellationTokenSource.Cancel();
                _isCancelled = true;
            }
        }

        public void Dispose()
        {
            // The null check makes a second Dispose call harmless.
            if (_cancellationTokenSource!=null)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }
    }
}
