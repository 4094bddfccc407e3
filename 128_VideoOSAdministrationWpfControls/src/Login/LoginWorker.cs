/*
 * Runs the login sequence on a background task and reports each stage through events whose
 * handlers fill in a shared AuthenticateEventArgs. Connect validates the identity provider server
 * and builds a ConnectionInfo. It then raises DetectVersion, GetTokenCache, Authenticate and
 * Authorize in turn, stopping early when the args show a failed stage, and stores the outcome in
 * ResultAuthenticationEventArgs. ConnectDual reuses that stored result for a second authorization
 * and sets DualFinished once its handler returns. IsConnecting gates both starts, CancelConnection
 * cancels the current token, and each run ends by dropping the active token cache unless the
 * result still needs it.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Administration.WpfControls.Login
{
    public sealed class LoginWorker : IDisposable
    {
        #region Private fields

        /// <summary>
        /// UI culture of the constructing thread, applied to each worker task so text produced
        /// there uses the same language.
        /// </summary>
        private readonly CultureInfo _uiCulture;
        /// <summary>
        /// Volatile because the worker task writes it while other threads, including the UI thread
        /// and CancelConnection, read it.
        /// </summary>
        private volatile bool _isConnecting;
        private Task _connectTask;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Filled by OnRetrieveLocalUserOptions while the ConnectionInfo is built, and saved only
        /// after authentication if the user chose to keep the setting.
        /// </summary>
        private ILocalUserOptions _userOptions;
        private bool _shouldSaveLocalUserOptions;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoginWorker()
        {
            ResultAuthenticationEventArgs = null;
            _uiCulture = CultureInfo.CurrentUICulture;
            DualFinished = false;
        }
        #endregion

        #region Public events

        /// <summary>
        /// Event indicating connect request has been received.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> GetTokenCache;

        /// <summary>
        /// Event indicating server version detect request has been received.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> DetectVersion;

        /// <summary>
        /// Event indicating authenticate request has been received.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> Authenticate;

        /// <summary>
        /// Event indicating authorize request has been received.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> Authorize;

        /// <summary>
        /// Event indicating Dual authorize request has been received.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> DualAuthorize;

        /// <summary>
        /// Event indicating log on process completed with success.
        /// </summary>
        public event EventHandler<AuthenticateEventArgs> LogOnComplete;

        /// <summary>
        /// Event indicating user needs to be asked to continue despite insecure connection.
        /// </summary>
        public event EventHandler<AllowInsecureEventArgs> AllowInsecureConnection;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the result AuthenticationEventArgs.
        /// </summary>
        public AuthenticateEventArgs ResultAuthenticationEventArgs { get; set; }

        /// <summary>
        /// Gets a value indicating whether a login is in progress.
        /// </summary>
        public bool IsConnecting
        {
            get
            {
                return _isConnecting;
            }

            private set
            {
                _isConnecting = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Dual stage of login process is completed.
        /// </summary>
        public bool DualFinished { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Taken only by CancelConnection.
        /// </summary>
        private object _connectTaskLock = new object();
        /// <summary>
        /// Start connect request to the server in a separate thread.
        /// </summary>
        /// <param name="uiCredentialsProvider">User provided credentials.</param>
        /// <param name="networkCredential">User provided network credentials.</param>
        public void Connect(IUICredentialsProvider uiCredentialsProvider, NetworkCredential networkCredential)
        {
            if (uiCredentialsProvider == null)
            {
                throw new ArgumentNullException("uiCredentialsProvider");
            }

            if (networkCredential == null)
            {
                throw new ArgumentNullException("networkCredential");
            }

            // The previous result is cleared first. A new one is stored only when the task
            // completes its stages or catches an IdP or invalid-operation error.
            ResultAuthenticationEventArgs = null;
            if (IsConnecting)
            {
                return;
            }

            // Set on the calling thread before the task starts, so a second Connect returns
            // immediately.
            IsConnecting = true;
            SetCancellationTokenSource();

            var cancellationToken = _cancellationTokenSource.Token;
            _connectTask = Task.Run(async () =>
            {
                Thread.CurrentThread.CurrentUICulture = _uiCulture;
                try
                {
                    // IDP LOGIN
                    var idpServerInformation = await ServiceContainer.Instance.GetRequiredService<IIdpServerValidation>()
                        .ValidateIdpServerAsync(uiCredentialsProvider.ServerAddress, cancellationToken).ConfigureAwait(false);

                    // A server reported as valid but without a validated URI is treated as an IdP
                    // failure and handled by the IdpServerException catch below.
                    if (idpServerInformation.IsValid && idpServerInformation.ValidatedServerUri == null)
                    {
                        throw new IdpServerException(Administration.WpfControls.Properties.Resources.UnableToLoginToIdpServer);
                    }

                    // Cancellation is checked between stages; a cancelled run leaves
                    // ResultAuthenticationEventArgs null.
                    cancellationToken.ThrowIfCancellationRequested();
                    AuthenticateEventArgs authenticateEventArgs = new AuthenticateEventArgs(
                        GetConnectionInfo(idpServerInformation, uiCredentialsProvider, networkCredential, cancellationToken),
                        idpServerInformation);

                    authenticateEventArgs.CancellationToken = cancellationToken;

                    cancellationToken.ThrowIfCancellationRequested();

                    DetectVersion?.Invoke(this, authenticateEventArgs);

                    cancellationToken.ThrowIfCancellationRequested();

                    // The stages below run only when a DetectVersion handler marked the args as
                    // the current version.
                    if (authenticateEventArgs.IsCurrentVersion)
                    {
                        GetTokenCache?.Invoke(this, authenticateEventArgs);

                        cancellationToken.ThrowIfCancellationRequested();

                        // If the token cache stage did not report success, the chain stops and
                        // those args become the result.
                        if (authenticateEventArgs.AuthenticationSucceeded)
                        {
                            // Reset so the flag afterwards reflects only what Authenticate
                            // reports.
                            authenticateEventArgs.AuthenticationSucceeded = false;

                            Authenticate?.Invoke(this, authenticateEventArgs);

                            cancellationToken.ThrowIfCancellationRequested();

                            if (authenticateEventArgs.AuthorizeNeeded)
                            {
                                // Authorize runs only when Authenticate flagged AuthorizeNeeded.
                                Authorize.Invoke(this, authenticateEventArgs);
                            }

                            // The insecure-connection choice is saved here, after the
                            // authentication stages, only when the user allowed it and asked to
                            // keep it.
                            if (_shouldSaveLocalUserOptions)
                            {
                                _userOptions?.Save();
                            }
                        }
                    }

                    ResultAuthenticationEventArgs = authenticateEventArgs;
                }
                catch (OperationCanceledException)
                {
                }
                catch (IdpServerException idpServerException)
                {
                    ResultAuthenticationEventArgs = new AuthenticateEventArgs(idpServerException);
                }
                catch (InvalidOperationException ioe)
                {
                    // wrapping inner exception
                    IdpServerException idpServerException = new IdpServerException(VideoOS.Administration.WpfControls.Properties.Resources.UnableToLoginToIdpServer, ioe);
                    // The invalid-operation error is wrapped so the result carries the same IdP
                    // login failure message, with the original as inner exception.
                    ResultAuthenticationEventArgs = new AuthenticateEventArgs(idpServerException);
                }
                finally
                {
                    // Runs on every exit. The token cache survives only if the stored result
                    // succeeded or still needs authorization; a cancelled run with a null result
                    // clears it.
                    ClearTokenCacheIfSet();

                    IsConnecting = false;
                }
            });
        }

        private ConnectionInfo GetConnectionInfo(IIdpServerInformation idpServerInformation, IUICredentialsProvider uiCredentialsProvider, NetworkCredential networkCredential, CancellationToken cancellationToken)
        {
            IServerConnectionInfo serverConnectionInfo = null;
            // OAuth-capable servers use the registered IServerConnectionInfo; others get a legacy
            // connection info for the chosen authentication type.
            if (idpServerInformation.IsOAuthSupported)
            {
                // use IO api
                serverConnectionInfo = ServiceContainer.Instance.GetRequiredService<IServerConnectionInfo>();
                // Attached only while the ConnectionInfo constructor runs and removed in the
                // finally block, so the insecure-connection prompt belongs to this call.
                serverConnectionInfo.RetrieveLocalUserOptions += OnRetrieveLocalUserOptions;
            }
            else
            {
                // use legacy DRARIVEL api
                serverConnectionInfo = new VideoOS.Common.Integration.ServerValidation.LegacyConnectionInfo(uiCredentialsProvider.AuthenticationType);
            }

            IUriHandler uriHandler = ServiceContainer.Instance.GetRequiredService<IUriHandler>();
            try
            {
                // Uses the validated URI when the server is valid, otherwise UriValidated.
                Uri uri = idpServerInformation.IsValid ? idpServerInformation.ValidatedServerUri : idpServerInformation.UriValidated;
                return new ConnectionInfo(uiCredentialsProvider.ServerTypeId, uri, uiCredentialsProvider.AuthenticationType, uiCredentialsProvider.LoginProviderId, networkCredential, serverConnectionInfo, uriHandler, cancellationToken);
            }
            finally
            {
                serverConnectionInfo.RetrieveLocalUserOptions -= OnRetrieveLocalUserOptions;
            }
        }

        /// <summary>
        /// Start Dual connect request to the server in a separate thread.
        /// </summary>
        public void ConnectDual(IConnectionInfo connectionInfo, string requestingUser)
        {
            // Like Connect, does nothing while a run is in progress.
            if (IsConnecting)
            {
                return;
            }

            IsConnecting = true;
            DualFinished = false;
            SetCancellationTokenSource();

            // Writes into the result of the earlier Connect, so that call must have stored a
            // non-null result.
            ResultAuthenticationEventArgs.AuthorizeConnectionInfo = connectionInfo;
            ResultAuthenticationEventArgs.UserToAuthorize = requestingUser;
            ResultAuthenticationEventArgs.CancellationToken = _cancellationTokenSource.Token;

            _connectTask = Task.Run(() =>
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = _uiCulture;

                    // Handlers run synchronously on the task thread and report through the same
                    // object that ResultAuthenticationEventArgs refers to.
                    DualAuthorize.Invoke(this, ResultAuthenticationEventArgs);

                    IsConnecting = false;
                    // DualFinished is set only after a normal return; a cancelled handler leaves
                    // it false.
                    DualFinished = true;
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    ClearTokenCacheIfSet();
                    IsConnecting = false;
                }
            });
        }

        /// <summary>
        /// Call in UI thread after successful login to notify subscribers.
        /// </summary>
        public void LogOnCompleteSuccess()
        {
            // Nothing is raised while a run is in progress or before any result exists.
            if (ResultAuthenticationEventArgs == null || IsConnecting)
            {
                return;
            }

            // A result with LaunchClientEventArgs counts as completion even when
            // AuthenticationSucceeded is false.
            if ((ResultAuthenticationEventArgs.AuthenticationSucceeded) ||
                (ResultAuthenticationEventArgs.LaunchClientEventArgs != null))
            {
                if (LogOnComplete != null)
                {
                    // Notify Client
                    LogOnComplete(this, ResultAuthenticationEventArgs);
                }
            }
        }

        /// <summary>
        /// Request that user is asked to continue despite insecure connection
        /// </summary>
        /// <param name="args">Event describing the request.</param>
        public void RaiseAllowInsecureConnection(AllowInsecureEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            AllowInsecureConnection?.Invoke(this, args);
        }

        internal void CancelConnection()
        {
            lock (_connectTaskLock)
            {
                // Only an in-progress run with a started task is cancelled. IsConnecting is
                // cleared right away rather than when the task ends.
                if (!IsConnecting)
                {
                    return;
                }

                if (_connectTask != null)
                {
                    _cancellationTokenSource.Cancel();
                    IsConnecting = false;
                }
            }
        }

        public static void ForceClearTokenCacheIfSet()
        {
            // Static, so callers without a worker instance can drop the cache. The factory slot is
            // cleared before disposal so it no longer refers to the disposed cache.
            ITokenCacheFactory tokenCacheFactory = ServiceContainer.Instance.GetRequiredService<ITokenCacheFactory>();
            ITokenCache activeTokenCache = tokenCacheFactory.ActiveTokenCache;
            if (activeTokenCache != null)
            {
                tokenCacheFactory.ActiveTokenCache = null;
                activeTokenCache.Dispose();
            }
        }

        #endregion

        #region private methods
        private void ClearTokenCacheIfSet()
        {
            if (ResultAuthenticationEventArgs != null)
            {
                // For example, a result with AuthenticationSucceeded true keeps the cache for
                // later steps; a null or failed result disposes it.
                if (ResultAuthenticationEventArgs.AuthorizeNeeded || ResultAuthenticationEventArgs.AuthenticationSucceeded)
                {
                    return;
                }
            }
            ForceClearTokenCacheIfSet();
        }

        private void SetCancellationTokenSource()
        {
            if (_cancellationTokenSource != null)
            {
                // Each start gets its own source; the previous one is disposed first.
                _cancellationTokenSource.Dispose();
            }
            _cancellationTokenSource = new CancellationTokenSource();
        }

        private void OnRetrieveLocalUserOptions(object sender, EventArgs e)
        {
            _userOptions = ServiceContainer.Instance.GetRequiredService<ILocalUserOptions>();

            AllowInsecureEventArgs args = new AllowInsecureEventArgs();
            // Subscribers answer synchronously by setting fields on the args, which are applied
            // once they return.
            RaiseAllowInsecureConnection(args);

            _userOptions.AllowInsecureConnections = args.AllowInsecureConnection;

            // For example, allowed but not asked to save: the option is changed in memory and
            // Connect does not save it.
            _shouldSaveLocalUserOptions = args.AllowInsecureConnection && args.SaveUserSetting;
        }

        #endregion

        #region for disposing
        /// <inheritdoc/>
        public void Dispose()
        {
            // Releases the current cancellation source.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Dispose();
            }
        }
        #endregion
    }
}
