/*
 * Applies per-hardware limits when fetching recordings from edge storage: a transfer bandwidth
 * cap, a daily UTC time window and a parallel device count. EdgeStorageLimitsManager keeps one
 * EdgeStorageLimits per hardware id and by default is itself the provider that reads these limits
 * from the hardware's edge settings. Each EdgeStorageLimits caches its configuration for two
 * minutes. The configuration must be loaded, through GetEdgeStorageLimits or
 * CheckAndUpdateConfiguration, before any limit check is called.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.EdgeStorage
{
    /// <summary>
    /// Snapshot of one hardware's limits; values are set only in the constructor, and a refresh
    /// replaces the whole object.
    /// </summary>
    internal sealed class EdgeStorageLimitConfiguration
    {
        internal EdgeStorageLimitConfiguration(bool hasBandwidthLimit, ulong bandwidthLimitBytesPrSecond, bool hasTimeLimit, TimeSpan timeOfDayLimitStart, TimeSpan timeOfDayLimitEnd, int parallelLimit)
        {
            HasBandwidthLimit = hasBandwidthLimit;
            BandwidthLimitBytesPrSecond = bandwidthLimitBytesPrSecond;
            HasTimeLimit = hasTimeLimit;
            TimeOfDayLimitStart = timeOfDayLimitStart;
            TimeOfDayLimitEnd = timeOfDayLimitEnd;
            ParallelLimit = parallelLimit;
        }

        public bool HasBandwidthLimit { get; private set; }
        public ulong BandwidthLimitBytesPrSecond { get; private set; }
        public bool HasTimeLimit { get; private set; }
        public TimeSpan TimeOfDayLimitStart { get; private set; }
        public TimeSpan TimeOfDayLimitEnd { get; private set; }

        public int ParallelLimit { get; private set; }
    }

    internal sealed class EdgeStorageLimits
    {
        private IEdgeStorageLimitConfigurationProvider _edgeStorageLimitConfigurationProvider;
        private EdgeStorageLimitConfiguration _edgeStorageLimitConfiguration;
        /// <summary>
        /// Times the current one-second accounting window for bandwidth; started in the
        /// constructor.
        /// </summary>
        private Stopwatch _stopwatch;
        /// <summary>
        /// Cap on one throttle sleep (60 seconds), however far over the limit the byte count is.
        /// </summary>
        private const int _maxBandwidthWaitTimeMs = 60000;
        /// <summary>
        /// Bytes counted in the current window; read and written only under _bandwidthLock.
        /// </summary>
        private ulong _totalBytesThisSecond;

        internal Guid HardwareId { get; private set; }
        private DateTime _lastConfigUpdate = DateTime.MinValue;
        private TimeSpan _configCacheTmeout = TimeSpan.FromMinutes(2.0);

        private readonly object _bandwidthLock = new object();

        internal EdgeStorageLimits(Guid hardwareId, IEdgeStorageLimitConfigurationProvider edgeStorageLimitConfigurationProvider)
        {
            HardwareId = hardwareId;
            _edgeStorageLimitConfigurationProvider = edgeStorageLimitConfigurationProvider;
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        /// <summary>
        /// True before the first load or once more than two minutes have passed since the last one;
        /// the manager also uses it to decide when an unused entry may be dropped.
        /// </summary>
        internal bool ConfigurationUpdateNeeded()
        {
            return _edgeStorageLimitConfiguration == null || DateTime.UtcNow > _lastConfigUpdate + _configCacheTmeout;
        }

        /// <summary>
        /// The time is taken before the provider is asked, so the two-minute timer counts from the
        /// start of the fetch.
        /// </summary>
        internal void CheckAndUpdateConfiguration()
        {
            DateTime now = DateTime.UtcNow;
            if (ConfigurationUpdateNeeded())
            {
                _edgeStorageLimitConfiguration = _edgeStorageLimitConfigurationProvider.GetEdgeStorageLimitConfiguration(HardwareId);
                _lastConfigUpdate = now;
            }
        }

        internal void CheckBandwidthAndWait(ulong lenght)
        {
            int wait = CalculateBandwidthWaitTimeMs(lenght);
            if (wait > 0)
                System.Threading.Thread.Sleep(wait);
        }

        /// <summary>
        /// Counts lenght against the current window and returns how long to sleep to stay at the
        /// limit. A window older than one second is reset first. When the total exceeds the limit,
        /// the wait is total / limit whole seconds minus the elapsed time. Example: limit 100000
        /// B/s with 250000 bytes counted 400 ms into the window gives 2 s, so 2000 − 400 = 1600 ms.
        /// Returns 0 when there is no limit or the elapsed time already covers the bytes.
        /// </summary>
        internal int CalculateBandwidthWaitTimeMs(ulong lenght)
        {
            int wait = 0;
            EdgeStorageLimitConfiguration currentConfig = _edgeStorageLimitConfiguration;
            // Checked once without the lock so unlimited hardware never contends, then read again
            // inside because the configuration reference may have been replaced meanwhile.
            if (currentConfig.HasBandwidthLimit)
            {
                lock (_bandwidthLock)
                {
                    currentConfig = _edgeStorageLimitConfiguration;
                    if (currentConfig.HasBandwidthLimit)
                    {
                        if (_stopwatch.ElapsedMilliseconds > 1000)
                        {
                            _totalBytesThisSecond = 0;
                            _stopwatch.Restart();
                        }
                        _totalBytesThisSecond += lenght;

                        if (_totalBytesThisSecond > currentConfig.BandwidthLimitBytesPrSecond)
                        {
                            // Integer division: 150000 bytes at 100000 B/s gives 1, so a total
                            // under twice the limit only waits until the window's first second has
                            // passed.
                            ulong secondsFromStart = _totalBytesThisSecond / currentConfig.BandwidthLimitBytesPrSecond;
                            ulong milliSecondsFromStart = (ulong)_stopwatch.ElapsedMilliseconds;
                            if (milliSecondsFromStart < secondsFromStart * 1000)
                            {
                                ulong wait2 = secondsFromStart * 1000 - milliSecondsFromStart;
                                wait = wait2 > _maxBandwidthWaitTimeMs ? _maxBandwidthWaitTimeMs : (int)wait2;
                            }
                        }
                    }
                }
            }
            return wait;
        }

        /// <summary>
        /// Compares the current UTC time of day with the configured window; a time equal to either
        /// end is allowed. If End is before Start, the window crosses midnight: with 22:00 to
        /// 06:00, 12:00 is refused while 23:00 and 03:00 are allowed. Otherwise a window of 01:00
        /// to 05:00 refuses 06:00. Without a time limit the result is always true.
        /// </summary>
        internal bool CheckTimeLimitOk()
        {
            bool okToRetrieve = true;
            EdgeStorageLimitConfiguration currentConfig = _edgeStorageLimitConfiguration;
            if (currentConfig.HasTimeLimit)
            {
                TimeSpan currentTimeOfDay = DateTime.UtcNow.TimeOfDay;

                if (currentConfig.TimeOfDayLimitEnd < currentConfig.TimeOfDayLimitStart)
                {
                    if (currentTimeOfDay < currentConfig.TimeOfDayLimitStart && currentTimeOfDay > currentConfig.TimeOfDayLimitEnd)
                    {
                        okToRetrieve = false;
                    }
                }
                else
                {
                    if (currentTimeOfDay < currentConfig.TimeOfDayLimitStart || currentTimeOfDay > currentConfig.TimeOfDayLimitEnd)
                    {
                        okToRetrieve = false;
                    }
                }
            }

            return okToRetrieve;
        }

        /// <summary>
        /// Reads the cached configuration, so like the other checks it needs a prior load.
        /// </summary>
        public int ParallelLimit { get { return _edgeStorageLimitConfiguration.ParallelLimit; } }
    }

    internal sealed class EdgeStorageLimitsManager : IEdgeStorageLimitConfigurationProvider
    {
        private IEdgeStorageLimitConfigurationProvider edgeStorageLimitConfigurationProvider;

        private System.Collections.Generic.Dictionary<Guid, EdgeStorageLimits> _limitList = new System.Collections.Generic.Dictionary<Guid, EdgeStorageLimits>();

        /// <summary>
        /// With this constructor the manager reads edge settings itself; the other constructor lets
        /// a different provider supply configurations.
        /// </summary>
        internal EdgeStorageLimitsManager()
        {
            edgeStorageLimitConfigurationProvider = this;
        }

        internal EdgeStorageLimitsManager(IEdgeStorageLimitConfigurationProvider edgeStorageLimitConfigurationProvider)
        {
            this.edgeStorageLimitConfigurationProvider = edgeStorageLimitConfigurationProvider;
        }

        /// <summary>
        /// Builds a configuration from the hardware's edge settings XML, or returns defaults when
        /// the hardware is unknown: no bandwidth or time limit and a parallel limit of 1.
        /// MaxTransferBitrate is in kbit/s and becomes bytes/s as value × 1024 / 8, so 800 gives
        /// 102400. Start and end strings are parsed with the invariant culture and reduced to UTC
        /// time of day. A missing MaxParallelDevices keeps the default of 1, and malformed values
        /// throw from Convert.
        /// </summary>
        public EdgeStorageLimitConfiguration GetEdgeStorageLimitConfiguration(Guid hardwareId)
        {
            bool hasBandwidthLimit = false;
            ulong bandwidthLimitBytesPrSecond = 0;
            bool hasTimeLimit = false;
            TimeSpan timeOfDayLimitStart, timeOfDayLimitEnd;
            int parallelLimit;
            {
                DateTime non = DateTime.MinValue;
                timeOfDayLimitStart = non.ToUniversalTime().TimeOfDay;
                DateTime max = DateTime.MaxValue;
                timeOfDayLimitEnd = max.ToUniversalTime().TimeOfDay;
            }
            parallelLimit = 1;

            HardwareConfiguration hardwareConfiguration = Recorder.Instance.ConfigurationDatasetHolder.GetHardwareConfiguration(hardwareId);
            if (hardwareConfiguration != null)
            {
                string edgeSettingsXml = hardwareConfiguration.HardwareRow.EdgeSettings;
                Settings edgeSettings = new Settings(edgeSettingsXml);
                hasBandwidthLimit = Convert.ToBoolean(edgeSettings.Get("MaxTransferBitrateEnabled"), CultureInfo.InvariantCulture);
                if (hasBandwidthLimit)
                {
                    // Convert kbit to bytes
                    bandwidthLimitBytesPrSecond = Convert.ToUInt64(edgeSettings.Get("MaxTransferBitrate"), CultureInfo.InvariantCulture) * 1024 / 8;
                }
                hasTimeLimit = Convert.ToBoolean(edgeSettings.Get("RetrievalTimeSpanEnabled"), CultureInfo.InvariantCulture);
                if (hasTimeLimit)
                {
                    {
                        DateTime somehow = Convert.ToDateTime(edgeSettings.Get("RetrievalTimeSpanStart"), CultureInfo.InvariantCulture).ToUniversalTime();
                        timeOfDayLimitStart = somehow.ToUniversalTime().TimeOfDay;
                        DateTime type = Convert.ToDateTime(edgeSettings.Get("RetrievalTimeSpanEnd"), CultureInfo.InvariantCulture).ToUniversalTime();
                        timeOfDayLimitEnd = type.ToUniversalTime().TimeOfDay;
                    }
                }
                string parallel = edgeSettings.Get("MaxParallelDevices");
                if (parallel != null)
                {
                    parallelLimit = Convert.ToInt32(parallel, CultureInfo.InvariantCulture);
                }
            }
            return new EdgeStorageLimitConfiguration(hasBandwidthLimit, bandwidthLimitBytesPrSecond, hasTimeLimit, timeOfDayLimitStart, timeOfDayLimitEnd, parallelLimit);
        }

        /// <summary>
        /// Creates the entry on first use and refreshes its configuration if stale, all under the
        /// list lock, so every returned entry has a configuration loaded.
        /// </summary>
        internal EdgeStorageLimits GetEdgeStorageLimits(Guid hardwareId)
        {
            lock (_limitList)
            {
                EdgeStorageLimits limit = null;
                if (!_limitList.TryGetValue(hardwareId, out limit))
                {
                    limit = new EdgeStorageLimits(hardwareId, edgeStorageLimitConfigurationProvider);
                    _limitList.Add(hardwareId, limit);
                }

                limit.CheckAndUpdateConfiguration();
                return limit;
            }
        }

        /// <summary>
        /// An entry is removed only when its hardware is absent from hardwareIdsInUse and its
        /// configuration is stale, so an unused entry lingers for up to the two-minute cache time.
        /// The values are copied to a list first because the dictionary is changed inside the loop.
        /// </summary>
        internal void RemoveUnusedEdgeStorageLimits(Guid[] hardwareIdsInUse)
        {
            lock (_limitList)
            {
                System.Collections.Generic.List<Guid> hardwareIdsInUseList = new System.Collections.Generic.List<Guid>(hardwareIdsInUse);
                System.Collections.Generic.List<EdgeStorageLimits> keys = new System.Collections.Generic.List<EdgeStorageLimits>(_limitList.Values);
                foreach (EdgeStorageLimits limits in keys)
                {
                    if (!hardwareIdsInUseList.Contains(limits.HardwareId))
                    {
                        if (limits.ConfigurationUpdateNeeded())
                        {
                            _limitList.Remove(limits.HardwareId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only entries whose cache has expired; because the list lock is held, provider
        /// calls run one at a time.
        /// </summary>
        internal void CheckForConfigurationUpdates()
        {
            lock (_limitList)
            {
                foreach (EdgeStorageLimits limits in _limitList.Values)
                {
                    limits.CheckAndUpdateConfiguration();
                }
            }
        }
    }
}
