/*
 * Runs an asynchronous login callback on a thread-pool task and reports its outcome through the
 * Start, Connect, Cancel and Error events, marshalled to the WPF application dispatcher.
 * OpenConnection queues ConnectThreadAsync, which sets the UI culture, raises Start, awaits the
 * callback with the shared cancellation token and routes the result to one of the outcome
 * handlers. The volatile _isConnectingOrOpeningProject flag is set when an attempt starts.
 * Whichever outcome handler first finds it set, with a subscriber, clears it, and later outcome
 * calls for that attempt raise nothing. CancelConnection cancels the token only while that flag is
 * set.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Common;
using VideoOS.Common.Login;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Utils.Threading;

using WinFormsMethodInvoker = System.Windows.Forms.MethodInvoker;

namespace VideoOS.UI.Common.WPF
{
    internal sealed class LoginWorker<T> : IDisposable where T : IConnectionInfo
    {
        internal event EventHandler<EventArgs> Start;

        internal event EventHandler<ConnectEventArgs> Connect;

        internal event EventHandler<EventArgs> Cancel;

        internal event EventHandler<ConnectionErrorEventArgs> Error;

        private AsyncLoginCallback<T> _loginCallback;
        private T _connectionInfo;

        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Written on the worker task and read or cleared by dispatcher-side handlers and
        /// CancelConnection, so it is volatile to keep each thread seeing the latest value.
        /// </summary>
        private volatile bool _isConnectingOrOpeningProject;

        private CultureInfo _uiCulture;

        /// <summary>
        /// Payload for RaiseErrorEvent, taken either from the login result or from an exception
        /// caught during the attempt.
        /// </summary>
        private Exception _exception;

        private DialogLoginResult _dialogLoginResult;

        internal LoginWorker(AsyncLoginCallback<T> loginCallback, T connectionInfo, CultureInfo uiCulture)
        {
            _loginCallback = loginCallback;
            _connectionInfo = connectionInfo;

            _uiCulture = uiCulture;
        }

        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        private void OnStart()
        {
            Start?.Invoke(this, EventArgs.Empty);
        }

        private void OnConnect()
        {
            // Clearing the flag before raising stops a later Cancel or Error from being reported
            // for the same attempt.
            if (_isConnectingOrOpeningProject && Connect != null)
            {
                _isConnectingOrOpeningProject = false;
                // A result that asks for a dialog passes its message and icon along; a null result
                // or one without a dialog uses the plain form.
                if (_dialogLoginResult != null && _dialogLoginResult.ShowDialog)
                    Connect(this, new ConnectEventArgs(_dialogLoginResult, _dialogLoginResult.Message, _dialogLoginResult.MessageBoxIcon));
                else
                    Connect(this, new ConnectEventArgs(_dialogLoginResult));
            }
        }

        private void OnCancel()
        {
            if (_isConnectingOrOpeningProject && Cancel != null)
            {
                _isConnectingOrOpeningProject = false;
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new WinFormsMethodInvoker(RaiseCancelEvent));
            }
        }

        private void OnError()
        {
            if (_isConnectingOrOpeningProject && Error != null)
            {
                _isConnectingOrOpeningProject = false;
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new WinFormsMethodInvoker(RaiseErrorEvent));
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

        private async Task ConnectThreadAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Thread-pool threads do not take the caller's UI culture, so it is set before the
                // callback runs.
                Thread.CurrentThread.CurrentUICulture = _uiCulture; // Make sure we execute with correct language code

                // Set before Start so that any Cancel or Error reported from here on passes the
                // handlers' flag check.
                _isConnectingOrOpeningProject = true;
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new WinFormsMethodInvoker(OnStart));

                // A cancellation requested before the callback starts skips the login entirely.
                if (CancellationToken.IsCancellationRequested)
                {
                    OnCancel();
                    return;
                }

                // ConfigureAwait(false) keeps the continuation off the UI thread; each outcome
                // below is sent to the dispatcher explicitly.
                DialogLoginResult dialogLoginResult = await _loginCallback(_connectionInfo, CancellationToken).ConfigureAwait(false);

                _dialogLoginResult = dialogLoginResult;

                // Token cancellation and a callback that reports Cancelled itself both end as
                // Cancel.
                if (CancellationToken.IsCancellationRequested || _dialogLoginResult.LoginResult == LoginResults.Cancelled)
                {
                    OnCancel();
                    return;
                }

                if (_dialogLoginResult.LoginResult == LoginResults.Connected)
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(new WinFormsMethodInvoker(OnConnect));
                    return;
                }

                // Any result other than Cancelled or Connected is reported as an error carrying
                // the result's exception.
                _exception = _dialogLoginResult.Exception;
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new WinFormsMethodInvoker(OnError));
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
                // Other exceptions become the Error payload; _dialogLoginResult keeps whatever it
                // last held.
                _exception = ex;
                OnError();
            }
        }

        internal void OpenConnection()
        {
            try
            {
                // Task.Run returns without waiting and the task is not observed, so the login's
                // outcome is reported only from inside ConnectThreadAsync; these catches cover
                // only exceptions thrown synchronously while queuing.
                Task.Run(async () => await ConnectThreadAsync(_cancellationTokenSource.Token).ConfigureAwait(false), _cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                OnCancel();
            }
            catch (AggregateException age)
            {
                _exception = age.InnerException;
                OnError();
            }
            catch (Exception ex)
            {
                _exception = ex;
                OnError();
            }
        }

        internal void CancelConnection()
        {
            // The worker sees the cancellation at its token checks or through the token passed to
            // the callback.
            if (_isConnectingOrOpeningProject)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        internal bool IsCanceled => _cancellationTokenSource.IsCancellationRequested;

        public void Dispose()
        {
            if (_cancellationTokenSource != null)
            {
                // Nulling the source makes a second Dispose do nothing.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }
    }
}
