/*
 * Resolves this collector's registration id once and keeps it in the memory cache for the life of
 * the process. The first caller waits for application startup, builds a register command from the
 * cluster options and application id, sends it through the mediator, and caches the id it returns.
 * Later callers read the cache without locking. A semaphore lets only one caller run the slow path
 * at a time, so concurrent first calls register only once.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Services;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;

public class ConfigurationCache : IConfigurationCache, IDisposable
{
    private const string DataCollectorIdKey = "_DataCollectorId";

    private readonly ClusterOptions _options;
    private readonly IMemoryCache _cache;
    private readonly MediatR.IMediator _mediator;
    private readonly IApplicationIdService _applicationIdService;
    private readonly WaitForAppStartupService _waitForAppStartupService;
    private readonly IHostApplicationLifetime _lifetime;

    /// <summary>
    /// Single-slot gate that lets one caller at a time run registration.
    /// </summary>
    private readonly SemaphoreSlim _dataCollectorIdLock = new(1, 1);

    public ConfigurationCache(IMemoryCache cache, MediatR.IMediator mediator, IOptions<ClusterOptions> options, IApplicationIdService applicationIdService, WaitForAppStartupService waitForAppStartupService, IHostApplicationLifetime lifetime)
    {
        _cache = cache;
        _mediator = mediator;
        _options = options.Value;
        _applicationIdService = applicationIdService;
        _waitForAppStartupService = waitForAppStartupService;
        _lifetime = lifetime;
    }

    public async Task<int> GetOrAddDataCollectorIdAsync(CancellationToken cancellationToken)
    {
        // Fast path: not blocking, no lock
        if (_cache.TryGetValue(DataCollectorIdKey, out int dataCollectorId))
            return dataCollectorId;

        // Acquired outside the try, so a cancelled wait throws without reaching Release and never
        // releases a slot it did not take.
        await _dataCollectorIdLock.WaitAsync(cancellationToken);
        try
        {
            // Checked again under the lock: callers that queued while the first caller registered
            // find the cached id here and skip a second registration.
            if (_cache.TryGetValue(DataCollectorIdKey, out dataCollectorId))
                return dataCollectorId;

            var appStarted = await _waitForAppStartupService.WaitForApplicationStartedAsync(_lifetime, cancellationToken);
            // Returns 0 without caching anything, so a later call retries registration once the
            // host has started.
            if (appStarted is false) return 0;

            // HostName is the local DNS name when no cluster address is configured, and the
            // cluster address otherwise; the handler picks its register call by the same
            // empty-or-not test.
            var command = new RegisterDataCollectorServerCommand(string.Empty, 0, string.Empty, string.Empty, string.Empty)
            {
                ApplicationId = _applicationIdService.ApplicationId,
                ClusterAddress = _options.ClusterAddress,
                ClusterApplicationId = _options.ClusterApplicationId,
                DataCollectorVersion = Convert.ToInt32("25", CultureInfo.InvariantCulture),
                HostName = string.IsNullOrEmpty(_options.ClusterAddress)
                    ? Dns.GetHostEntry(Dns.GetHostName()).HostName
                    : _options.ClusterAddress
            };

            var response = await _mediator.Send(command, cancellationToken);
            dataCollectorId = response.Value;

            // NeverRemove with no expiration keeps the id out of cache compaction.
            _cache.Set(DataCollectorIdKey, dataCollectorId, new MemoryCacheEntryOptions { Priority = CacheItemPriority.NeverRemove });
        }
        finally
        {
            _dataCollectorIdLock.Release();
        }

        return dataCollectorId;
    }

    public void Dispose()
    {
        _cache.Dispose();
        _dataCollectorIdLock.Dispose();
    }
}
