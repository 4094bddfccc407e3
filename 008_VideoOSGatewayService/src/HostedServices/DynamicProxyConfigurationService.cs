using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using VideoOS.GatewayService.Common.Token;
using VideoOS.GatewayService.Helpers;
using Yarp.ReverseProxy.Configuration;
using Yarp.ReverseProxy.Forwarder;

namespace VideoOS.GatewayService.HostedServices
{
    /// <summary>
    /// Service responsible for periodically reconfiguring the YARP proxy
    /// with dynamically resolved cluster addresses (e.g. Event Server).
    /// </summary>
    public class DynamicProxyConfigurationService : IHostedService, IDisposable
    {
        private readonly ILogger<DynamicProxyConfigurationService> _logger;
        private readonly IVmsTokenProvider _tokenProvider;
        private readonly IVmsAddressResolver _addressResolver;
        private readonly InMemoryConfigProvider _configProvider;

        /// <summary>
        /// Separate from the host's token so both StopAsync and Dispose can cancel and await the
        /// same loop.
        /// </summary>
        private readonly CancellationTokenSource _stopToken = new CancellationTokenSource();
        private string _resolvedEventServerAddress = null;
        private Task _backgroundTask = null;
        private const string EventServerCluster = "eventserver";
        private const string EventServerMessagesCluster = "eventservermsg";
        /// <summary>
        /// Applied to the messages cluster only, so long-lived WebSocket connections are not
        /// dropped during quiet periods.
        /// </summary>
        private static readonly TimeSpan MessagesWsMaxIdleTime = TimeSpan.FromMinutes(10); // Default YARP Idle time is too small

        public DynamicProxyConfigurationService(
            ILogger<DynamicProxyConfigurationService> logger,
            IVmsTokenProvider tokenProvider,
            IVmsAddressResolver addressResolver,
            InMemoryConfigProvider configProvider)
        {
            _logger = logger;
            _tokenProvider = tokenProvider;
            _addressResolver = addressResolver;
            _configProvider = configProvider;
        }

        /// <summary>
        /// Triggered when the application host is ready to start the service.
        /// </summary>
        public Task StartAsync(CancellationToken stoppingToken)
        {
            // Runs in the background so host startup does not wait for the event server lookup;
            // StartAsync returns at once.
            _backgroundTask = Task.Run(async () => await ConfigureEventServerProxyWithRetryAsync(_stopToken.Token));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Triggered when the application host is performing a graceful shutdown.
        /// </summary>
        public Task StopAsync(CancellationToken stoppingToken)
        {
            StopAndWaitBackgroundTask();
            return Task.CompletedTask;
        }

        private void StopAndWaitBackgroundTask()
        {
            _stopToken.Cancel();
            try
            {
                // _backgroundTask is null if StartAsync never ran, so Wait would throw here.
                _backgroundTask.Wait();
            }
            catch (AggregateException ae)
            {
                // Only cancellation is swallowed; any other inner exception is rethrown.
                ae.Handle(x => x is TaskCanceledException); // "Swallow" this Exception and continue
            }
        }
        
        /*
         * Here in order to mitigate the burden of resolving the Event Server address and updating the proxy
         * settings at startup, A couple delayed executions are executed at start in attempt to solve some problems
         * that can happen (for what we know) as the API Gateway is not yet fully up and running during initialization phase.
         * So, we wait for 30 seconds and then attempt to configure the Event Server proxy.
        */
        private async Task ConfigureEventServerProxyWithRetryAsync(CancellationToken cancellationToken)
        {

            var exceptionLogged = false;
            var retryCount = 0;
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Each pass waits 30 s before trying and another 30 s after, so attempts
                    // happen about every 60 s, with the first at 30 s.
                    await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
                    await ConfigureEventServerProxyAsync(cancellationToken);
                    // A success resets the count, so only consecutive failures count toward
                    // logging.
                    retryCount = 0; // Reset retry count on success
                }
                catch (Exception e)
                {
                    // Errors are logged once only: after the third consecutive failure, then never
                    // again for the life of the service, even after later successes and new
                    // failures.
                    if (!exceptionLogged)
                    {
                        retryCount++;
                        if ( retryCount >= 3 )
                        {
                            _logger.LogError("Failed to configure event server route | Retrying after 60 s ", e);
                            exceptionLogged = true;
                            retryCount = 0; // Reset retry count after logging, 
                                            // will keep configurating attempt in background but no more logging.
                        }
                    }
                }
                // A cancelled delay throws outside the try, ending the task as cancelled;
                // StopAndWaitBackgroundTask expects and swallows that.
                await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
            }
        }

        private async Task ConfigureEventServerProxyAsync(CancellationToken cancellationToken)
        {
            // The resolver call needs a token, so token failures are handled by the retry loop
            // like resolver failures.
            JwtSecurityToken gatewayServiceToken = await _tokenProvider.GetTokenAsync(true);
            var resolvedEventServerAddress = (await _addressResolver.ResolveEventServerAddressAsync(gatewayServiceToken, cancellationToken)).AbsoluteUri;

            // Update the proxy only if there has been a change from last one
            if (string.Compare(_resolvedEventServerAddress, resolvedEventServerAddress, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                UpdateInMemoryConfiguration(resolvedEventServerAddress);
                // Recorded only after Update succeeds, so a failed update is tried again on the
                // next pass.
                _resolvedEventServerAddress = resolvedEventServerAddress;
            }
        }

        private void UpdateInMemoryConfiguration(string address)
        {
            // Both clusters point at the same address; they differ only in the activity timeout on
            // the messages cluster.
            var clusters = new[] {
                new ClusterConfig()
                {
                    ClusterId = EventServerCluster,
                    Destinations = new Dictionary<string, DestinationConfig>(StringComparer.OrdinalIgnoreCase)
                    {
                        { EventServerCluster, new DestinationConfig() { Address = address } },
                    }
                },
                new ClusterConfig()
                {
                    ClusterId = EventServerMessagesCluster,
                    Destinations = new Dictionary<string, DestinationConfig>(StringComparer.OrdinalIgnoreCase)
                    {
                        { EventServerMessagesCluster, new DestinationConfig() { Address = address } },
                    },
                    HttpRequest = new ForwarderRequestConfig() { ActivityTimeout = MessagesWsMaxIdleTime }
                }
            };

            // Replaces everything in the in-memory provider with these clusters and no routes;
            // routes come from the ReverseProxy configuration section.
            _configProvider.Update(Array.Empty<RouteConfig>(), clusters);

            _logger.LogInformation($"Cluster '{EventServerCluster}' resolved: {address}");
        }

        public void Dispose()
        {
            StopAndWaitBackgroundTask();
            // Dispose also waits for the loop, so the task has finished before it is disposed.
            _backgroundTask?.Dispose();
            _stopToken?.Dispose();
        }
    }
}
