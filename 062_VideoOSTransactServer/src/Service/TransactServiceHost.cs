/*
 * Hosts the Transact admin and query services as four WCF service hosts. Each service is exposed
 * twice: once with the credentials authenticator over a WSHttp binding, and once with the token
 * authenticator over a basic HTTP binding. Both query hosts share the same live session and
 * database managers. OpenAsync opens all four in parallel, and Close closes them in parallel. A
 * host that fails to open or close is logged by name and aborted without stopping the others.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Transact.Server.Authentication;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Session;

namespace VideoOS.Transact.Server.Service
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    internal class TransactServiceHost : IDisposable
    {
        private readonly ILog _log;
        
        private readonly ServiceHost _adminServiceCredentials;
        private readonly ServiceHost _adminServiceToken;
        private readonly ServiceHost _queryServiceCredentials;
        private readonly ServiceHost _queryServiceToken;

        public TransactServiceHost(TransactEnvironment transactEnvironment, ILog log, IAuthenticator credentialsAuthenticator, IAuthenticator tokenAuthenticator, LiveSessionManager liveSessionManager, DatabaseManager databaseManager)
        {
            _log = log;
            // Each host gets its own service instance, so the credentials and token variants
            // differ only in authenticator and binding; the WSHttp calls also pass a service name
            // to WebServiceSettings.
            _adminServiceCredentials = WebServiceSettings.CreateServiceHostWithWSHttpBinding(typeof(ITransactAdminService), new TransactAdminService(transactEnvironment, credentialsAuthenticator, log), "Transact/AdminServiceCredentials", "TransactAdminService");
            _adminServiceToken = WebServiceSettings.CreateServiceHostWithBasicHttpBinding(typeof(ITransactAdminService), new TransactAdminService(transactEnvironment, tokenAuthenticator, log), "Transact/AdminServiceToken");
            _queryServiceCredentials = WebServiceSettings.CreateServiceHostWithWSHttpBinding(typeof(ITransactQueryService), new TransactQueryService(transactEnvironment, credentialsAuthenticator, log, liveSessionManager, databaseManager), "Transact/QueryServiceCredentials", "TransactQueryService");
            _queryServiceToken = WebServiceSettings.CreateServiceHostWithBasicHttpBinding(typeof(ITransactQueryService), new TransactQueryService(transactEnvironment, tokenAuthenticator, log, liveSessionManager, databaseManager), "Transact/QueryServiceToken");
        }

        public async Task OpenAsync(CancellationToken cancellationToken)
        {
            await Task.WhenAll(OpenServiceAsync(_adminServiceCredentials, cancellationToken),
                OpenServiceAsync(_adminServiceToken, cancellationToken),
                OpenServiceAsync(_queryServiceCredentials, cancellationToken),
                OpenServiceAsync(_queryServiceToken, cancellationToken)
            );

            // Reached after every open task completes, so it also runs when an open failed and was
            // logged without rethrowing.
            _log.Info(this, "Transact web services started.");
        }

        private async Task OpenServiceAsync(ServiceHost serviceHost, CancellationToken cancellationToken)
        {
            try
            {
                // Cancelling the token aborts the host, which makes a pending open fail with
                // CommunicationObjectAbortedException and land in the first catch.
                cancellationToken.Register(() => serviceHost.Abort());
                await Task.Factory.FromAsync(serviceHost.BeginOpen(null, null), serviceHost.EndOpen);
            }
            catch (CommunicationObjectAbortedException ex)
            {
                // The log name is the last path segment of the host's first base address.
                var name = serviceHost.BaseAddresses.First().Segments.Last();
                _log.Error(this, "Aborted opening web service " + name, ex);
                serviceHost.Abort();
                // Rethrows only when cancellation caused the abort, as an
                // OperationCanceledException that fails OpenAsync. The other failure kinds below
                // end after logging and aborting.
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (InvalidOperationException ex)
            {
                var name = serviceHost.BaseAddresses.First().Segments.Last();
                _log.Error(this, "Invalid state for opening web service " + name, ex);
                serviceHost.Abort();
            }
            catch (CommunicationException ex)
            {
                var name = serviceHost.BaseAddresses.First().Segments.Last();
                _log.Error(this, "Error opening web service " + name, ex);
                serviceHost.Abort();
            }
            catch (TimeoutException ex)
            {
                var name = serviceHost.BaseAddresses.First().Segments.Last();
                _log.Error(this, "Timeout opening web service " + name, ex);
                serviceHost.Abort();
            }
        }

        /// <summary>
        /// Because this is async void, it returns to its caller at the first await. Dispose
        /// therefore comes back before the hosts finish closing, and the caller cannot observe when
        /// closing completes.
        /// </summary>
        public async void Close()
        {
            await Task.WhenAll(CloseServiceAsync(_adminServiceCredentials),
                CloseServiceAsync(_adminServiceToken),
                CloseServiceAsync(_queryServiceCredentials),
                CloseServiceAsync(_queryServiceToken)
                );
        }

        private async Task CloseServiceAsync(ServiceHost serviceHost)
        {
            // Hosts that are created, closed or faulted are skipped, so closing after a failed
            // open does not attempt BeginClose on them.
            if (serviceHost.State == CommunicationState.Opened ||
                serviceHost.State == CommunicationState.Opening)
            {
                try
                {
                    await Task.Factory.FromAsync(serviceHost.BeginClose(null, null), serviceHost.EndClose);
                }
                catch (InvalidOperationException ex)
                {
                    var name = serviceHost.BaseAddresses.First().Segments.Last();
                    _log.Error(this, "Invalid state for closing web service " + name, ex);
                    // Abort is the fallback when a graceful close fails, forcing the host down
                    // immediately.
                    serviceHost.Abort();
                }
                catch (CommunicationException ex)
                {
                    var name = serviceHost.BaseAddresses.First().Segments.Last();
                    _log.Error(this, "Error closing web service " + name, ex);
                    serviceHost.Abort();
                }
                catch (TimeoutException ex)
                {
                    var name = serviceHost.BaseAddresses.First().Segments.Last();
                    _log.Error(this, "Timeout closing web service " + name, ex);
                    serviceHost.Abort();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work; this class holds no unmanaged state, so a call with
        /// false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
    }
}
