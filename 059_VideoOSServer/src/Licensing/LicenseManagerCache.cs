using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Utilities.Threading;

namespace VideoOS.Server.Licensing;

/// <summary>
///   Used for caching LicenseManager- and time-consuming license information within the management server and
///   for ensuring thread access.
/// </summary>
internal sealed class LicenseManagerCache : BaseTimeDelayedThread, ILicenseManagerCache, ICachedLicenseInfo
{
    /// <summary>
    /// The refresh thread wakes every 5 seconds.
    /// </summary>
    private const int ResetCacheMilliseconds = 5 * 1000;
    /// <summary>
    /// Passed to Thread.Sleep, so this is 30 milliseconds.
    /// </summary>
    private const int ThreadExceptionSleepDelay = 30;
    /// <summary>
    /// The lock guards the snapshot and recording-server caches; _cachedLicenseInfo is read and
    /// written outside it.
    /// </summary>
    private object _lockObject = new object();
    private readonly IServerManagement _serverManagement;
    private readonly IServer _server;
    private LicenseInformation _cachedLicenseInfo;
    private ILicenseSnapshot _licenseSnapshotCache;
    private readonly Dictionary<Guid, byte[]> _recordingServerCache;

    /// <summary>
    ///   Creates new instance of LicenseManagerCache.
    /// </summary>
    public LicenseManagerCache(IServerManagement serverManagement, IServer server) : base(ResetCacheMilliseconds, "LicenseManagerCache")
    {
        _serverManagement = serverManagement ?? throw new ArgumentNullException(nameof(serverManagement));
        _server = server ?? throw new ArgumentNullException(nameof(server));
        _recordingServerCache = new Dictionary<Guid, byte[]>();
    }

    /// <summary>
    ///   Gets the cached <c>LicenseInformation</c> instance.
    /// </summary>
    public LicenseInformation CachedLicenseInfo
    {
        get
        {
            // Cached information whose license expiry date has passed is hidden, so callers
            // recalculate. A non-expiring license uses DateTime.MaxValue and never trips this.
            if (_cachedLicenseInfo == null || _cachedLicenseInfo.LicenseExpirationDate < DateTime.UtcNow)
            {
                return null;
            }

            return _cachedLicenseInfo;
        }
    }

    /// <summary>
    ///   HasCachedLicenseInfo is true if there is cached <c>LicenseInformation</c> available (e.g. don't execute the
    ///   time-consuming process of getting the license information if we already have a cached value as the license
    ///   information will only be changed when changing the license).
    /// </summary>
    public bool HasCachedLicenseInfo => CachedLicenseInfo != null;

    /// <summary>
    ///   Clears the cached license information, to avoid returning cached information when making changes to
    ///   the license and the retrieved license information should be the most up-to-date. The process of retrieving
    ///   license information is time-consuming and should ideally not be required to be executed on every license change.
    /// </summary>
    public void ClearCachedLicenseInfo()
    {
        // Clearing happens before the wake-up, so the next run rebuilds the information instead of
        // keeping the old one.
        _cachedLicenseInfo = null;

        // Wake up the cache thread
        if (_server.IsInitialized)
        {
            ScheduleNextRun();
        }
    }

    /// <summary>
    ///   Updates the cached license information to improve performance. The cached license information is cleared
    ///   when the cache thread is woken up, according to the cache reset interval or by a call to ClearCachedLicenseInfo.
    /// </summary>
    public void UpdateCachedLicenseInfo(LicenseInformation value)
    {
        _cachedLicenseInfo = value ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>
    ///   Gets whether the license info cache thread is running.
    /// </summary>
    public new bool IsRunning => base.IsRunning();

    public void ClearAllCaches()
    {
        // Every cache is cleared under one lock, so a snapshot reader never sees the snapshot
        // cleared while recording-server licenses remain.
        lock (_lockObject)
        {
            LicensingEventTracer.Logger.TraceMethodStart(nameof(ClearAllCaches));
            _licenseSnapshotCache = null;
            ClearCachedLicenseInfo();
            _recordingServerCache.Clear();
            LicensingEventTracer.Logger.TraceMethodStop(nameof(ClearAllCaches));
        }
    }

    public ILicenseSnapshot RetrieveLicenseSnapshot()
    {
        lock (_lockObject)
        {
            return _licenseSnapshotCache;
        }
    }

    public void AddLicenseSnapshot(ILicenseSnapshot licenseSnapshot)
    {
        lock (_lockObject)
        {
            LicensingEventTracer.Logger.TraceMethodStart(nameof(AddLicenseSnapshot));
            _licenseSnapshotCache = licenseSnapshot;
            LicensingEventTracer.Logger.TraceMethodStop(nameof(AddLicenseSnapshot));
        }
    }

    public void AddRecordingServerLicense(Guid recordingServerId, byte[] license)
    {
        lock (_lockObject)
        {
            _recordingServerCache[recordingServerId] = license;
        }
    }

    public bool RetrieveRecordingServerLicense(Guid recordingServerId, out byte[] license)
    {
        lock (_lockObject)
        {
            // The out value is filled inside the lock; on a miss it is replaced below with an
            // empty array, never left null.
            if (_recordingServerCache.TryGetValue(recordingServerId, out license))
            {
                return true;
            }
        }

        license = Array.Empty<byte>();
        return false;
    }

    /// <summary>
    ///   OnTimeElapsed. This function is called after the waiting time has passed.
    /// </summary>
    protected override void OnTimeElapsed()
    {
        // Each run replaces the cached information with a freshly fetched value, even if it was
        // set through UpdateCachedLicenseInfo.
        _cachedLicenseInfo = _serverManagement.GetLicenseInformationCache();
    }

    /// <summary>
    ///   OnHandleException
    /// </summary>
    protected override bool OnHandleException(Exception err)
    {
        // sleep to hopefully avoid beeing an exceptional busy loop
        System.Threading.Thread.Sleep(ThreadExceptionSleepDelay);
        // Returning true keeps the thread running after an exception; the short sleep keeps
        // repeated failures from spinning.
        return true;
    }

    /// <summary>
    ///   CanContinueWaiting
    /// </summary>
    protected override bool CanContinueWaiting()
    {
        // Waiting stops once the server starts closing.
        return !_server.IsClosing;
    }
}
