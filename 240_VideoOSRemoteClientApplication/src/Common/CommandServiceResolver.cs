/*
 * Probes candidate management server or API gateway URLs in parallel, each through a temporary
 * CommandService built from the shared ICommandService, and lets the first successful probe adapt
 * the shared service through AdaptAsync while later successes only log. Each public method starts
 * one task per URL and awaits completions one at a time with WhenAny. It stops as soon as its
 * success test holds; otherwise it inspects the faulted tasks and throws an unauthorized or an
 * unreachable exception. The two int fields are reset at the start of each public call and claimed
 * by the probes with Interlocked, so every probe started by one call shares the same flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI.CommandService;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using CommandService = VideoOS.Shared.ServerAPI.CommandService.CommandService;
namespace VideoOS.RemoteClient.Application.Common
{
    internal class CommandServiceResolver
    {
        /// <summary>
        /// The unauthorized exception wins if any probe faulted with it; otherwise the unreachable
        /// exception is thrown unless a probe finished adapting. An empty set starts no task and
        /// goes straight to the unreachable exception.
        /// </summary>
        public async Task ResolveServerCommandServiceUrlsAsync([NotNull] ICommandService commandService, [NotNull] HashSet<Uri> serverCommandServiceUrls, CancellationToken cancellationToken)
        {
            commandService.NullCheck("commandService");
            serverCommandServiceUrls.NullCheck("serverCommandServiceUrls");
            // Reset so that a result from a previous call does not count as success for this one.
            _serverUrlResolved = 0;
            var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            // Maps each probe task back to its URL for the failure log.
            IDictionary<Task, Uri> tasks = new Dictionary<Task, Uri>();
            foreach (var address in serverCommandServiceUrls)
            {
                var task = ResolveServerCommandServiceUrlAsync(address, commandService, logger, cancellationToken);
                tasks.Add(task, address);
            }
            var taskList = tasks.Keys.ToList();
            // WhenAny will always first trigger on the "first" task to complete. We have to wrap it in a try-catch to be able to continue with the next one.
            while (taskList.Any())
            {
                try
                {
                    await Task.WhenAny(taskList);
                }
                catch
                {
                    // Wrapped in try catch to be able to continue with other tasks
                }
                // Done when an attempt has adapted the shared command service.
                if (_serverUrlResolved == 2)
                {
                    break;
                }
                // Only tasks still running are awaited next, so the loop also ends when every
                // probe has finished without success. One example is when the adapting probe's
                // AdaptAsync threw and left the flag at 1.
                taskList = tasks.Keys.Where(x => !x.IsCompleted).ToList();
            }
            // Runs before the success check, so a cancelled token raises
            // OperationCanceledException even after the shared service was adapted.
            cancellationToken.ThrowIfCancellationRequested();
            // The flag is 2 only once AdaptAsync has returned, so an adapt that failed is not
            // hidden by another address that answered.
            if (_serverUrlResolved == 2)
            {
                return;
            }
            var any = false;
            // Cancelled tasks are not faulted and are skipped here; a faulted adapting probe is
            // inspected like any other failure.
            foreach (var failedTask in tasks.Where(x => x.Key.IsFaulted))
            {
                // Task.Exception is an AggregateException; its first inner exception is the one
                // the probe threw.
                var exception = failedTask.Key.Exception.InnerException;
                var sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "Opening connection to ManagementServer on {0} failed with: \"{1}\"", failedTask.Value.AbsoluteUri, exception.GetType().ToString());
                if (exception.InnerException != null)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "->{0}", exception.InnerException.GetType().ToString());
                }
                logger?.LogDebug("{Buffer}", sb);
                // One unauthorized failure is enough to report unauthorized; the faulted tasks not
                // yet visited are then not logged.
                if (exception is CommandAPIUnauthorizedException)
                {
                    any = true;
                    break;
                }
            }
            if (any)
            {
                throw new CommandAPIUnauthorizedException();
            }
            throw new CommandAPIInternalUnreachableServerException();
        }

        /// <summary>
        /// Same pattern for API gateway base URLs, with differences: an empty list returns at once
        /// without error, and success means any probe task ran to completion rather than a flag
        /// value.
        /// </summary>
        public async Task ResolveApiGatewayServiceBaseUrlsAsync([NotNull] ICommandService commandService, [NotNull] List<Uri> apiGatewayServiceBaseUrls, CancellationToken cancellationToken)
        {
            commandService.NullCheck("commandService");
            apiGatewayServiceBaseUrls.NullCheck("apiGatewayServiceBaseUrls");
            _apiGatewayResolved = 0;
            var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            IDictionary<Task, Uri> tasks = new Dictionary<Task, Uri>();
            foreach (var baseUrl in apiGatewayServiceBaseUrls)
            {
                var task = ResolveApiGatewayServiceBaseUrlAsync(baseUrl, commandService, logger, cancellationToken);
                tasks.Add(task, baseUrl);
            }
            if (!tasks.Any())
            {
                return;
            }
            var taskList = tasks.Keys.ToList();
            // WhenAny will always first trigger on the "first" task to complete. We have to wrap it in a try-catch to be able to continue with the next one.
            while (taskList.Any())
            {
                try
                {
                    await Task.WhenAny(taskList);
                }
                catch
                {
                    // Wrapped in try catch to be able to continue with other tasks
                }
                // Done when at least one of the attempts succeeded.
                if (tasks.Keys.Any(x => x.Status == TaskStatus.RanToCompletion))
                {
                    break;
                }

                taskList = tasks.Keys.Where(x => !x.IsCompleted).ToList();
            }
            cancellationToken.ThrowIfCancellationRequested();
            // A probe whose verification returned anything but Success still completes normally,
            // so it counts here and the method returns without throwing.
            if (tasks.Keys.Where(x => x.Status == TaskStatus.RanToCompletion).Any())
            {
                return;
            }
            var any = false;
            foreach (var failedTask in tasks.Where(x => x.Key.IsFaulted))
            {
                var exception = failedTask.Key.Exception.InnerException;
                var sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "Opening connection to APIGateway on {0} failed with: \"{1}\"", failedTask.Value.AbsoluteUri, exception.GetType().ToString());
                if (exception.InnerException != null)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "->{0}", exception.InnerException.GetType().ToString());
                }
                logger?.LogDebug("{Buffer}", sb);
                if (exception is CommandAPIUnauthorizedException)
                {
                    any = true;
                    break;
                }
            }
            if (any)
            {
                throw new CommandAPIUnauthorizedException();
            }
            throw new CommandAPIInternalUnreachableServerException();
        }

        /// <summary>
        /// Any exception from initialisation, the protocol version call or AdaptAsync propagates
        /// and faults this task for the caller to inspect.
        /// </summary>
        private async Task ResolveServerCommandServiceUrlAsync(Uri url, ICommandService commandService, ILogger logger, CancellationToken cancellationToken)
        {
            var newCommandService = new CommandService(commandService, logger);
            try
            {
                newCommandService.ServerCommandServiceUrl = url;
                newCommandService.ServerAddress = new UriBuilder(url.Scheme, url.Host, url.Port).Uri;
                await newCommandService.InitializeAsync(cancellationToken).ConfigureAwait(false);

                var address = url.AbsoluteUri;
                logger?.LogDebug("Opening connection to ManagementServer on {Address}", address);
                // This call must return without throwing for the address to count as reachable.
                await newCommandService.GetProtocolVersionAsync(cancellationToken).ConfigureAwait(false);
                // Only the first successful attempt flips the flag from 0 to 1 and adapts the
                // shared service, then sets 2; later successes only log.
                if (Interlocked.CompareExchange(ref _serverUrlResolved, 1, 0) == 0)
                {
                    logger?.LogDebug("Opening connection to ManagementServer on {Address} succeeded", address);
                    await commandService.AdaptAsync(newCommandService, cancellationToken).ConfigureAwait(false);
                    // Set only after AdaptAsync returns; if it throws, the flag stays 1, later
                    // successes only log, and the caller falls through to its failure handling.
                    Interlocked.Exchange(ref _serverUrlResolved, 2);
                }
                else
                {
                    logger?.LogDebug("Opening connection to ManagementServer on {Address} succeeded but already connected on another address {AnotherAddress}.", address, commandService.ServerAddress);
                }
            }
            finally
            {
                // The probe instance is disposed on every path, including after it was handed to
                // AdaptAsync.
                newCommandService.Dispose();
            }
        }
        /// <summary>
        /// Only VerifyApiGatewayUrlResult.Success can adapt the shared service; other results are
        /// logged as not supported, and the task still completes normally.
        /// </summary>
        private async Task ResolveApiGatewayServiceBaseUrlAsync(Uri baseUrl, ICommandService commandService, ILogger logger, CancellationToken cancellationToken)
        {
            var newCommandService = new CommandService(commandService, logger);
            try
            {
                newCommandService.ApiGatewayServiceBaseUrl = baseUrl;
                await newCommandService.InitializeAsync(cancellationToken).ConfigureAwait(false);

                var address = baseUrl.AbsoluteUri;
                logger?.LogDebug("Opening connection to APIGateway on {Address}", address);
                VerifyApiGatewayUrlResult result = await newCommandService.VerifyApiGatewayUrlAsync(cancellationToken).ConfigureAwait(false);
                switch (result)
                {
                    case VerifyApiGatewayUrlResult.Success:
                        logger?.LogDebug("Opening connection to APIGateway on {Address} succeeded", address);
                        logger?.LogInformation("Using APIGateway communication whenever possible on {Address}", address);
                        // The first Success flips the flag from 0 to 1 and adapts; this flag never
                        // reaches 2, and later successes adapt nothing.
                        if (Interlocked.CompareExchange(ref _apiGatewayResolved, 1, 0) == 0)
                        {
                            await commandService.AdaptAsync(newCommandService, cancellationToken).ConfigureAwait(false);
                        }
                        break;
                    default:
                        logger?.LogDebug("Opening connection to APIGateway on {Address} not supported", address);
                        break;
                }
            }
            finally
            {
                newCommandService.Dispose();
            }
        }
        /// <summary>
        /// 0 means not claimed, 1 means a probe won and is running AdaptAsync, and 2 means
        /// AdaptAsync returned.
        /// </summary>
        private int _serverUrlResolved;
        /// <summary>
        /// 0 until the first successful gateway probe claims it with CompareExchange, then 1 until
        /// the next public call resets it.
        /// </summary>
        private int _apiGatewayResolved;
    }
}
