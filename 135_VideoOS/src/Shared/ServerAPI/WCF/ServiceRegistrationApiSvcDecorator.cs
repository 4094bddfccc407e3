/*
 * Wraps a ServiceRegistration web service manager behind IServiceRegistration, offering
 * synchronous and asynchronous calls that list the registered services or fetch one instance's
 * service data. One manager is built lazily on the first call from the stored credentials and Url,
 * then reused. Changing the Url or disposing closes that manager and clears it, so the next call
 * builds a fresh one. Each public call hands a delegate, or for async calls a Begin/End pair plus
 * a cancellation token, to the manager's retry helpers. Url must be set before the first call.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Proxy.ServiceRegistration.WCF;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;

namespace VideoOS.Shared.ServerAPI.WCF
{
    /// <summary>
    /// Decorates the ServiceRegistration WCF proxy service with a more integration-friendly interface
    /// </summary>
    public class ServiceRegistrationApiSvcDecorator : IServiceRegistration
    {
        /// <summary>
        /// Lazily created connection; null until the first call and again after CloseConnection.
        /// </summary>
        private IServiceRegistrationServiceManager _serviceRegistrationServiceManager;

        private readonly IClientCredentials _credentials;
        /// <summary>
        /// May be null; only read when the credentials report OAuth.
        /// </summary>
        private readonly ITokenCache _identityTokenCache;

        private Uri _url;
        private bool _disposed;

        /// <summary>
        /// Guards creating and disposing the manager so the two cannot interleave.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Creates new instance of ServiceRegistration connection
        /// </summary>
        /// <param name="credentials">Login credentials</param>
        /// <param name="identityTokenCache">Contains access token cache.<br/> Can be null - required if credentials contain True for <see cref="IClientCredentials.IsOAuth"/>.
        /// <br/> If not null it can be used by calling logic in case of OAuth instead of the <see cref="IClientCredentials.Token"/>, which could possibly be outdated</param>
        public ServiceRegistrationApiSvcDecorator([NotNull] IClientCredentials credentials, [CanBeNull] ITokenCache identityTokenCache)
        {
            ValidationExtensions.NullCheck(credentials);

            _credentials = credentials;
            _identityTokenCache = identityTokenCache;
        }

        /// <inheritdoc />
        public Uri Url
        {
            get { return _url; }
            set
            {
                // Assigning the same Uri again keeps the open connection; only a real change drops
                // it.
                if (value != _url)
                {
                    _url = value;
                    // Drops the manager built for the old address so the next call reconnects to
                    // the new Url.
                    CloseConnection();
                }
            }
        }

        /// <inheritdoc />
        public Task<string> GetServiceDataAsync(Guid instance, CancellationToken cancellationToken)
            => CallWithRetryAsync<string>(
                (IServiceRegistrationService client, AsyncCallback callback, object asyncState) =>
                {
                    // Begin half of the APM pair; the manager supplies the callback and state and
                    // later passes the IAsyncResult to the matching End delegate.
                    return client.BeginGetServiceData(instance, callback, asyncState);
                },
                (IServiceRegistrationService client, IAsyncResult asyncResult) =>
                {
                    return client.EndGetServiceData(asyncResult);
                },
                cancellationToken);

        /// <inheritdoc />
        public Task<IServiceInfo[]> GetServicesAsync(CancellationToken cancellationToken)
            => CallWithRetryAsync<IServiceInfo[]>(
                (IServiceRegistrationService client, AsyncCallback callback, object asyncState) =>
                {
                    // Same Begin/End pattern as GetServiceDataAsync, with no arguments beyond the
                    // callback and state.
                    return client.BeginGetServices(callback, asyncState);
                },
                (IServiceRegistrationService client, IAsyncResult asyncResult) =>
                {
                    IServiceInfo[] r = client.EndGetServices(asyncResult);
                    return r;
                },
                cancellationToken);

        /// <inheritdoc />
        public string GetServiceData(Guid instance)
            => CallWithRetry(client => client.GetServiceData(instance));

        /// <inheritdoc />
        public IServiceInfo[] GetServices()
            => CallWithRetry<IServiceInfo[]>(client => client.GetServices());

        /// <summary>
        /// Returns the shared manager, building it under the lock if none exists yet; later calls
        /// get the same instance.
        /// </summary>
        private IServiceRegistrationServiceManager OpenConnection()
        {
            lock (_lock)
            {
                // Checked inside the lock, so a call made before Url is assigned fails here rather
                // than building a manager without an address.
                if (Url == null)
                {
                    throw new InvalidOperationException("Url is null");
                }

                if (_serviceRegistrationServiceManager == null)
                {
                    // OAuth wins over ServerAuthentication: with IsOAuth true, the token cache is
                    // used whatever the authentication value is.
                    if (_credentials.IsOAuth)
                    {
                        _serviceRegistrationServiceManager = new ServiceRegistrationServiceManager(Url, _identityTokenCache);
                    }
                    else if (_credentials.ServerAuthentication == ServerAuthentication.LegacyWindowsCurrentUser)
                    {
                        // Current Windows user uses the constructor that takes no user name or
                        // password.
                        _serviceRegistrationServiceManager = new ServiceRegistrationServiceManager(Url);
                    }
                    else if (_credentials.ServerAuthentication == ServerAuthentication.LegacyBasic)
                    {
                        _serviceRegistrationServiceManager = new ServiceRegistrationServiceManager(Url, _credentials.UserName, _credentials.Password);
                    }
                    else
                    {
                        // Any authentication value other than the two legacy cases gets user name,
                        // password and domain.
                        _serviceRegistrationServiceManager = new ServiceRegistrationServiceManager(Url, _credentials.UserName, _credentials.Password, _credentials.Domain);
                    }
                    // Runs once, right after creation; a manager taken from the field is not
                    // checked again here.
                    _serviceRegistrationServiceManager.EnsureConnection();
                }

                return _serviceRegistrationServiceManager;
            }
        }

        private void CloseConnection()
        {
            lock (_lock)
            {
                // Makes closing idempotent: calling it with no open manager does nothing.
                if (_serviceRegistrationServiceManager != null)
                {
                    _serviceRegistrationServiceManager.Dispose();
                    _serviceRegistrationServiceManager = null;
                }
            }
        }

        private TResult CallWithRetry<TResult>(Func<IServiceRegistrationService, TResult> call)
        {
            // Reuses the existing manager without taking the lock and only goes through
            // OpenConnection when the field is null.
            var webMgr = _serviceRegistrationServiceManager ?? OpenConnection();

            return webMgr.CallWithRetry(call);
        }

        /// <summary>
        /// The same lookup as CallWithRetry, forwarding the Begin/End pair and cancellation token
        /// to the manager's async retry helper.
        /// </summary>
        private Task<TResult> CallWithRetryAsync<TResult>(Func<IServiceRegistrationService, AsyncCallback, object, IAsyncResult> beginMethod, Func<IServiceRegistrationService, IAsyncResult, TResult> endMethod, CancellationToken cancellationToken)
        {
            var webMgr = _serviceRegistrationServiceManager ?? OpenConnection();

            return webMgr.CallWithRetryAsync(beginMethod, endMethod, cancellationToken);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Set before cleanup, so a second Dispose call skips everything.
                _disposed = true;

                // The manager is managed state, so it is released only on an explicit Dispose, not
                // on the false path.
                if (disposing)
                {
                    CloseConnection();
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the runtime is told no finalizer needs to run for this
            // instance.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
