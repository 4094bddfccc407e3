/*
 * Runs a login attempt on a background thread and reports how it ends through the Start, Connect,
 * Cancel and Error events. OpenConnectionAsync starts ConnectThread. For an external provider,
 * ConnectThread first validates the identity provider and refreshes a token; it then raises Start,
 * calls the supplied login callback and routes the result to Connect or Error. The volatile
 * _isConnecting flag gates the outcome handlers, and each handler clears it before raising, so a
 * later handler in the same attempt raises nothing. CancelConnection only marks the shared
 * ConnectionInfo as cancelled, and the worker checks that mark before and after the callback.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using VideoOS.Platform.Common.OAuth;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Utilities;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    internal sealed class LoginWorker
    {
        private readonly Control _owner = null;
        private readonly LoginCallback _loginCallback = null;
        private readonly ConnectionInfo _connectionInfo;
        /// <summary>
        /// Taken by each outcome handler while it clears _connectThread, because those handlers may
        /// run on the worker thread or on the owner's thread.
        /// </summary>
        private readonly object _connectThreadLock = new object();

        /// <summary>
        /// Marked volatile because the worker thread writes it, while CancelConnection and the
        /// handlers run through Invoke read it from the UI thread.
        /// </summary>
        private volatile bool _isConnecting = false;
        private Thread _connectThread = null;

        private readonly CultureInfo _uiCulture;

        /// <summary>
        /// Carries the failure from the worker to RaiseErrorEvent, so it is always assigned before
        /// OnError runs.
        /// </summary>
        private Exception _exception = null;
        /// <summary>
        /// OnConnect reads ShowDialog, Message and MessageBoxIcon from this, so it must be assigned
        /// before OnConnect is invoked.
        /// </summary>
        private DialogLoginResult _dialogLoginResult;

        private const string ClientIdString = "VmsClient";

        internal LoginWorker(Control owner, LoginCallback loginCallback, ConnectionInfo connectionInfo, CultureInfo uiCulture)
        {
            _owner = owner;
            _loginCallback = loginCallback;
            _connectionInfo = connectionInfo;
            _uiCulture = uiCulture;
        }

        private void OnStart()
        {
            if (Start != null)
                Start(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs on the owner's thread through Invoke. When the result asks for a dialog, the event
        /// args carry the message and icon; otherwise empty args signal a plain success.
        /// </summary>
        private void OnConnect()
        {
            lock (_connectThreadLock)
            {
                _connectThread = null;
            }
            if (_isConnecting && Connect != null)
            {
                _isConnecting = false;
                if (_dialogLoginResult.ShowDialog)
                {
                    Connect(this, new ConnectEventArgs(_dialogLoginResult.Message, _dialogLoginResult.MessageBoxIcon));
                }
                else
                    Connect(this, new ConnectEventArgs());
            }
        }

        /// <summary>
        /// Called directly on the worker thread, so the event is marshalled with Invoke when the
        /// owner has a handle and raised on the calling thread otherwise.
        /// </summary>
        private void OnCancel()
        {
            lock (_connectThreadLock)
            {
                _connectThread = null;
            }
            if (_isConnecting && Cancel != null)
            {
                _isConnecting = false;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(RaiseCancelEvent));
                }
                else
                {
                    RaiseCancelEvent();
                }
            }
        }

        /// <summary>
        /// Reached on the worker thread from a catch block, or on the UI thread through
        /// ConnectThread's Invoke, where Invoke runs the raise synchronously on that same thread.
        /// </summary>
        private void OnError()
        {
            lock (_connectThreadLock)
            {
                _connectThread = null;
            }
            if (_isConnecting && Error != null)
            {
                _isConnecting = false;
                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(RaiseErrorEvent));
                }
                else
                {
                    RaiseErrorEvent();
                }
            }
        }

        private void RaiseCancelEvent()
        {
            Cancel(this, EventArgs.Empty);
        }

        private void RaiseErrorEvent()
        {
            Error(this, new ConnectionErrorEventArgs(_exception));
        }

        /// <summary>
        /// Body of the login thread. A cancel seen before or after the callback goes to OnCancel
        /// and a thrown exception goes to OnError. When the owner has a handle, a successful result
        /// goes to OnConnect and a failed one to OnError.
        /// </summary>
        private void ConnectThread()
        {
            try
            {
                // The worker takes the dialog's UI culture, so culture-dependent resource lookups
                // on this thread match the dialog.
                Thread.CurrentThread.CurrentUICulture = _uiCulture;
                // This must be set before the external provider step, before Start is raised and
                // before any cancel check. OnCancel, OnConnect and OnError only act while it is
                // true, and CancelConnection ignores requests until then.
                _isConnecting = true;

                if (_connectionInfo.AuthenticationType == AuthenticationType.ExternalProvider)
                {
                    // Resolved against the server address as a relative path: a base ending in a
                    // slash gets Idp appended, while a last segment without a trailing slash is
                    // replaced by Idp.
                    var uri = new Uri(_connectionInfo.ServerAddress, "Idp");

                    // The discovery type follows the server scheme, so an http server address gets
                    // unsecure discovery and an https address gets secure. The value 60 is passed to
                    // the validator as given.
                    var idpServerValidator = new IdpServerValidation(new HttpGet(), 60, uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ? IdpDiscoveryType.Secure : IdpDiscoveryType.Unsecure, (ISslVerification)null);
                    // The async calls are waited on synchronously here, and ConfigureAwait(false)
                    // means their continuations do not need this thread's context.
                    var validateResult = idpServerValidator.ValidateIdpServerAsync(uri).ConfigureAwait(false).GetAwaiter().GetResult();

                    // When validation yields no result or no configuration, the null-conditional
                    // chain passes null scopes to the handler.
                    var tokenCache = new TokenCache(new ExternalTokenHandler(_connectionInfo.SelectedExternalProvider.LoginProviderId,
                        new IdentityServerClientSettings(uri, ClientIdString, "refresh_token"), validateResult?.IdpConfiguration?.ScopesSupported));
                    // A refresh failure throws before Start is raised, so listeners see Error
                    // without ever seeing Start.
                    tokenCache.RefreshToken(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
                    // Stored on the same ConnectionInfo that is passed to the login callback
                    // below.
                    _connectionInfo.DrarivelTokenCache = new DrarivelTokenCacheInternal(tokenCache);
                }

                if (_owner.IsHandleCreated)
                {
                    _owner.Invoke(new MethodInvoker(OnStart));
                }

                // CancelConnection sets IsCancelled from another thread. This check lets a cancel
                // skip the callback, and the check after the callback discards its result.
                if (_connectionInfo.IsCancelled)
                {
                    OnCancel();
                    return;
                }

                _dialogLoginResult = _loginCallback(_connectionInfo);

                if (_connectionInfo.IsCancelled)
                {
                    OnCancel();
                    return;
                }

                if (_owner.IsHandleCreated)
                {
                    if (_dialogLoginResult.LoginSuccess)
                    {
                        _owner.Invoke(new MethodInvoker(OnConnect));
                    }
                    else
                    {
                        // A failed result is wrapped in an Exception holding the callback's
                        // message, so Error listeners receive it the same way as a thrown failure.
                        _exception = new Exception(_dialogLoginResult.Message);
                        _owner.Invoke(new MethodInvoker(OnError));
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // An aborted thread is reported as a cancel rather than as an error.
                OnCancel();
            }
            catch (Exception ex)
            {
                _exception = ex;
                OnError();
            }
        }

        private void CancelConnectionInternal()
        {
            _connectionInfo.IsCancelled = true;
        }

        /// <summary>
        /// Returns as soon as the thread starts, and the outcome arrives later through the events.
        /// A background thread does not keep the process alive at exit.
        /// </summary>
        internal void OpenConnectionAsync()
        {
            try
            {
                _connectThread = new Thread(ConnectThread);
                _connectThread.Name = "Login Thread";
                _connectThread.IsBackground = true;
                _connectThread.Start();
            }
            catch (Exception ex)
            {
                _exception = ex;
                OnError();
            }
        }

        /// <summary>
        /// Only sets the cancel mark. The worker acts on it at its next IsCancelled check, so a
        /// call made during the external provider step or the callback takes effect only after that
        /// step finishes.
        /// </summary>
        internal void CancelConnection()
        {
            if (_isConnecting)
            {
                CancelConnectionInternal();
            }
        }

        internal event EventHandler<EventArgs> Start;
        internal event EventHandler<ConnectEventArgs> Connect;
        internal event EventHandler<EventArgs> Cancel;
        internal event EventHandler<ConnectionErrorEventArgs> Error;
    }
}
