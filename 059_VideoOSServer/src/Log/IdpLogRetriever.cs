using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.Log
{
    /// <summary>
    /// Reads the identity provider's event log (by id, after the last id read) every bundle
    /// interval, at most the bundle count at a time, and hands the new events to the log handler,
    /// which tells clients of created and deleted basic users. The first read after the start
    /// only finds where the log ends: events from before the start are not published again.
    /// The conversion of the events into audit entries is left out (IdpLogConverter), so the log
    /// receiver gets none.
    /// </summary>
    internal sealed class IdpLogRetriever : IBackgroundService
    {
        private readonly IIdpAdministrationClient _idpClient;
        private readonly ITokenCache _tokenCache;
        private readonly ILogConfig _logConfig;
        private readonly IIdpLogHandler _idpLogHandler;
        private CancellationTokenSource _cancellation;
        private Task _task;
        private long _lastId = -1;

        public IdpLogRetriever(Uri authorizationServerUri, ITokenCache tokenCache, ILogReceiver logReceiver, IDataComponentFactory dataComponentFactory,
            ILogConfig logConfig, IIdpLogHandler idpLogHandler, ILocalizedLogger auditAndSystemLogger)
            : this(new IdpAdministrationClient(authorizationServerUri), tokenCache, logConfig, idpLogHandler)
        {
        }

        internal IdpLogRetriever(IIdpAdministrationClient idpClient, ITokenCache tokenCache, ILogConfig logConfig, IIdpLogHandler idpLogHandler)
        {
            _idpClient = idpClient;
            _tokenCache = tokenCache ?? throw new ArgumentNullException(nameof(tokenCache));
            _logConfig = logConfig ?? throw new ArgumentNullException(nameof(logConfig));
            _idpLogHandler = idpLogHandler ?? throw new ArgumentNullException(nameof(idpLogHandler));
        }

        public bool IsStarted => _task != null;

        public Task Start()
        {
            _cancellation = new CancellationTokenSource();
            _task = Task.Run(() => RunAsync(_cancellation.Token));
            return Task.CompletedTask;
        }

        public async Task Stop()
        {
            _cancellation?.Cancel();
            try
            {
                if (_task != null)
                    await _task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            _task = null;
        }

        private async Task RunAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await ReadNewEventsAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Server.Instance?.Logger?.LogWarning("Reading the identity provider's event log failed: {ExceptionMessage}", e.Message);
                }
                await Task.Delay(_logConfig.IdpBundleInterval, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads all events after the last id, a bundle at a time; publishes them unless this is
        /// the first read.
        /// </summary>
        internal async Task ReadNewEventsAsync()
        {
            bool publish = _lastId >= 0;
            while (true)
            {
                var token = await _tokenCache.RefreshToken().ConfigureAwait(false);
                var events = (await _idpClient.GetEventLogs(token.RawData, Math.Max(_lastId, 0), _logConfig.IdpBundleMaxCount).ConfigureAwait(false)).ToArray();
                if (events.Length == 0)
                {
                    _lastId = Math.Max(_lastId, 0);
                    return;
                }
                _lastId = events.Max(e => e.Id);
                if (publish)
                {
                    _idpLogHandler.Publish(events);
                }
                if (events.Length < _logConfig.IdpBundleMaxCount)
                {
                    return;
                }
            }
        }
    }
}
