using System;
using System.Globalization;

namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Use this class to configure retrieval of playback info across systems and cameras. Relevant values can be set
    /// individually (e.g. per storage server), typically via state specification, or using a config reader singleton
    /// providing generic values that are not object specific.    
    /// </summary>
    public class TimelineConfiguration
    {
        /// <summary>
        /// Specify a config reader singleton instance providing a global set of config values used by the playback timeline
        /// components.
        /// </summary>
        public IConfigReader Reader
        {
            get
            {
                return _reader;
            }

            set
            {
                // The event is raised only on a real change to a non-null reader. Setting the same
                // instance again, or clearing to null, raises nothing.
                if (_reader != value)
                {
                    _reader = value;
                    if (_reader != null)
                    {
                        // The handler list starts with an empty delegate, so Invoke needs no null
                        // check.
                        ConfigurationInitialized.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        private IConfigReader _reader;

        /// <summary>
        /// Indicated when the latest batch of configuration is available/applied. Can for instance be used to
        /// trigger invalidation of cached values.
        /// </summary>
        public event EventHandler ConfigurationInitialized = delegate { };

        private static object _instanceLock = new object();
        private static TimelineConfiguration _instance = null;

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static TimelineConfiguration Instance
        {
            get
            {
                // Double-checked lock. The outer check avoids taking the lock on every access once
                // the instance exists.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new TimelineConfiguration();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Constructor for singleton.
        /// </summary>
        private TimelineConfiguration()
        {
        }

        /// <summary>
        /// Get a config value by first trying to use similar override per camera/recording server,
        /// override per camera, then config reader, then the scope itself as config reader, then fall back to default.
        /// </summary>
        private object GetConfigurationObject(string configKey, object defaultValue, object scope = null, Guid serverId = default(Guid))
        {
            // Lookup order, most specific first: "Key.TypeName.ServerId", then "Key.TypeName",
            // then "Key" from the reader, then the scope itself as a reader, then the default.
            // Only the first non-null value is used, so a null from a level means "not set here".
            object value = null;
            // Without a reader no level is consulted, not even a scope that implements
            // IConfigReader, so only the default is returned.
            if (_reader != null)
            {
                if (scope != null)
                {
                    // An empty Guid skips the server-specific level and the lookup starts at the
                    // per-type key.
                    if (serverId != default(Guid))
                    {
                        // Only the short type name is used, without the namespace. For example
                        // "MaxResultCount.Camera.<guid>" for a scope of type Camera.
                        value = _reader.GetConfig(string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", configKey, scope.GetType().Name, serverId));
                    }
                }

                if (value == null && scope != null)
                {
                    value = _reader.GetConfig(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", configKey, scope.GetType().Name));
                }

                if (value == null)
                {
                    value = _reader.GetConfig(configKey);
                }

                // The scope is asked only with the bare key, never with the type or server suffix.
                if (value == null && scope is IConfigReader)
                {
                    value = ((IConfigReader)scope).GetConfig(configKey);
                }
            }
            if (value == null)
            {
                value = defaultValue;
            }

            return value;
        }

        private string GetConfigurationString(string configKey, string defaultValue, object scope = null, Guid serverId = default(Guid))
        {
            // A value found but not a string gives null here, not the default.
            return GetConfigurationObject(configKey, defaultValue, scope, serverId) as string;
        }

        private TimeSpan GetConfigurationTimeSpan(string configKey, TimeSpan defaultValue, object scope = null, Guid serverId = default(Guid))
        {
            object valueObject = GetConfigurationObject(configKey, defaultValue, scope, serverId);

            // A value that was found but doesn't parse or has another type yields the default. It
            // does not fall through to the less specific levels.
            if (valueObject is string)
            {
                TimeSpan attemptedTimespan;
                // The invariant format is "[d.]hh:mm:ss[.fff]". For example "00:01:30" is 90
                // seconds, while a bare "60" parses as 60 days.
                if (TimeSpan.TryParse((string)valueObject, CultureInfo.InvariantCulture, out attemptedTimespan))
                {
                    return attemptedTimespan;
                }
            }
            if (valueObject is TimeSpan)
            {
                return (TimeSpan)valueObject;
            }

            return defaultValue;
        }

        private int GetConfigurationInt(string configKey, int defaultValue, object scope = null, Guid serverId = default(Guid))
        {
            object valueObject = GetConfigurationObject(configKey, defaultValue, scope, serverId);

            if (valueObject is string)
            {
                int attemptedInt;
                // NumberStyles.Any also accepts thousands separators, signs, parentheses and
                // currency symbols, so "1,000" reads as 1000.
                if (int.TryParse((string)valueObject, NumberStyles.Any, CultureInfo.InvariantCulture, out attemptedInt))
                {
                    return attemptedInt;
                }
            }
            // Only a boxed int matches. A long or short from the reader falls back to the default.
            if (valueObject is int)
            {
                return (int)valueObject;
            }

            return defaultValue;
        }

        private double GetConfigurationDouble(string configKey, double defaultValue, object scope = null, Guid serverId = default(Guid))
        {
            object valueObject = GetConfigurationObject(configKey, defaultValue, scope, serverId);

            if (valueObject is string)
            {
                double attemptedDouble;
                if (double.TryParse((string)valueObject, NumberStyles.Any, CultureInfo.InvariantCulture, out attemptedDouble))
                {
                    return attemptedDouble;
                }
            }
            // Only a boxed double matches. A boxed int such as 1 falls back to the default rather
            // than converting.
            if (valueObject is double)
            {
                return (double)valueObject;
            }

            return defaultValue;
        }

        /// <summary>
        /// Initialize the singleton config.
        /// </summary>
        public static void Init(IConfigReader reader)
        {
            // This sets the field directly and bypasses the Reader setter, so
            // ConfigurationInitialized is not raised here.
            Instance._reader = reader;
        }

        #region Static accessors for configuration values

        /// <summary>
        /// Defines the standard duration of blocks being retrieved from playback database.
        /// </summary>
        public static TimeSpan BlockLength
        {
            get
            {
                // Each accessor re-runs the full lookup on every call, so a new reader takes
                // effect on the next read without any cache reset here.
                return Instance.GetConfigurationTimeSpan("BlockLength", TimeSpan.FromMinutes(60));
            }
        }

        /// <summary>
        /// We'll try to prefetch the next section that will need data as the play head approaches the boundary by this factor of the window
        /// leading to the boundary.
        /// </summary>
        public static double PrefetchRatio
        {
            get
            {
                // A fraction of the window before a boundary. For example, with a 60 minute
                // window, 0.1 starts prefetching 6 minutes before the boundary.
                return Instance.GetConfigurationDouble("PrefetchRatio", 0.1);
            }
        }

        /// <summary>
        /// Once items are no longer part of any visual time window (due to playback or timeline panning), or used by external parties by configured calls
        /// to TimelineDataService.LockTimeSpan, How long shall we keep them in memory, for faster retrieval should we get back.
        /// </summary>
        public static TimeSpan UnusedDataKeepSpan
        {
            get
            {
                return Instance.GetConfigurationTimeSpan("UnusedDataKeepSpan", TimeSpan.FromSeconds(60));
            }
        }

        /// <summary>
        /// To handle current server date time being in the future, even if indexing has been going on for longer time (time drift), we'll still need to provide data
        /// for the whole visible range, plus a bit more (due to prefetching), and potentially also because linking in different time zones.
        ///
        /// This factor decides how much larger the avaialble database time span should be in order to keep timespans that overlap the visible range (by more than just
        /// the required amount to cover for prefetching).
        /// </summary>
        public static double KeepRatio
        {
            get
            {
                // 1 means the kept span is as large again as the range it must cover.
                return Instance.GetConfigurationDouble("KeepRatio", 1);
            }
        }

        /// <summary>
        /// Specify the timespan in which new recordings should be visible in timelines. The amount specified here controls the tradeoff between load and freshness
        /// of data and should also be ensured to be high enough to outweight time drift between local and recording server clocks used to time stamp recordings.
        /// </summary>
        public static TimeSpan LiveViewsRefreshSpan
        {
            get
            {
                return Instance.GetConfigurationTimeSpan("LiveViewsRefreshSpan", TimeSpan.FromSeconds(30));
            }
        }

        /// <summary>
        /// In case database view start time can't be queried from the database, inaccurate server system clock time used, etc.
        /// We'll use cached/last known database start over this updated time span in order to reduce interaction with the database.
        /// This value is thus the tradeoff between being fast but inaccurate in terms of how far back in time playback is available.
        /// </summary>
        public static TimeSpan DatabaseStartRefreshSpan
        {
            get
            {
                return Instance.GetConfigurationTimeSpan("DatabaseStartRefreshSpan", TimeSpan.FromSeconds(60));
            }
        }

        /// <summary>
        /// The time span to animate for during animations unless something else is configured.
        /// </summary>
        public static TimeSpan AnimateDuration
        {
            get
            {
                return Instance.GetConfigurationTimeSpan("AnimateDuration", TimeSpan.FromMilliseconds(200));
            }
        }

        #endregion

        #region Static accessors for configuration values based on state

        /// <summary>
        /// Maximum number of concurrent queries per cameras and servers sent to the underlying SRPC implementation.
        /// </summary>
        public static int GetMaxConcurrentQueries(object scope, Guid serverId)
        {
            // The scope only contributes its type name (and may serve as a reader), so all scopes
            // of one type share a value per server.
            return Instance.GetConfigurationInt("MaxConcurrentQueries", 5, scope, serverId);
        }

        /// <summary>
        /// To optimize retrieval of services, we are allowed to load more than requested if it close to what asked for. This decides
        /// how much more we would load for a given request in order to allow handling moving of the timeline left/right by the user.
        /// </summary>
        public static TimeSpan GetTimeSpanOptimizationHint(object scope, Guid serverId)
        {
            return Instance.GetConfigurationTimeSpan("TimeSpanOptimizationHint", TimeSpan.FromHours(6), scope, serverId);
        }

        /// <summary>
        /// When querying blocks from the database, This value sets the maximum number of results used in the query. When we reach this count, we must assume there is
        /// more data to be read and proceed with requests for the rest.
        /// </summary>
        public static int GetMaxResultCount(object scope, Guid serverId)
        {
            // A query returning exactly this many results is treated as possibly incomplete, so a
            // larger value means fewer follow-up requests.
            return Instance.GetConfigurationInt("MaxResultCount", 80, scope, serverId);
        }

        #endregion
    }
}
