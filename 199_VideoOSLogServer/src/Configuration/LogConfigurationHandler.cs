using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Configuration.Data;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// This class provides handling for configuration values related to retention configuration
    /// and log maintenance work (log clean up).
    /// </summary>
    /// <remarks>
    /// This class provides handling for configuration values related to retention configuration
    /// and log maintenance work (log clean up). Implements the async Singleton pattern.
    /// </remarks>
    internal class LogConfigurationHandler : ILogConfigurationHandler, IDisposable
    {
        /// <summary>
        /// A single static gate shared by every instance, so the hourly cleanup, the guaranteed
        /// deletion and the expiration update never run against the database at the same time, even
        /// across handler instances.
        /// </summary>
        private static readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1,1);
        private readonly ILog _logger;
        private readonly ILogConfiguration _logConfiguration;
        private readonly ILogCleanupHandler _logCleanupHandler;
        private System.Threading.Timer _expiredLogsTimer;
        private System.Threading.Timer _guaranteedDeletionTimer;
        /// <summary>
        /// Starts at construction time, so forced deletion can only kick in once a full
        /// forced-delete span has passed since the service started without a successful removal.
        /// </summary>
        private DateTime _lastDeleted = DateTime.UtcNow;
        /// <summary>
        /// Percentage handed to the cleanup procedure on ordinary runs; the constructor accepts 0
        /// to 100 and otherwise keeps this default.
        /// </summary>
        private int _logDeleteThreshold = 20;
        private bool _forcedDelete = false;
        /// <summary>
        /// Static although the constructor assigns it, so the last constructed instance decides the
        /// value for all instances.
        /// </summary>
        private static TimeSpan _forcedDeleteTimeSpan = TimeSpan.FromHours(12);
        private TimeSpan _guaranteedDeletionTimeSpan = TimeSpan.FromDays(7);
        /// <summary>
        /// Threshold used when removal must happen regardless of usage; also the upper bound
        /// accepted for LogDeleteThreshold.
        /// </summary>
        private const int LogForceDeleteTreshold = 100;
        private TimeSpan _logDeletionCheckPeriod = TimeSpan.FromHours(1);

        /// <summary>
        /// This event is raised whenever the anonymous logging value is changed.
        /// </summary>
        public event EventHandler<AnonymousLoggingChangedEventArgs> AnonymousLoggingChanged;

        /// <summary>
        /// Creates an instance of the LogConfigurationHandler class.
        /// </summary>
        /// <remarks>
        /// This class provides handling for configuration values related to retention configuration
        /// and log maintenance work (log clean up). Implements the async Singleton pattern.
        /// </remarks>
        /// <param name="logger">The <see cref="ILog"/> to record diagnostics. </param>
        /// <param name="logConfiguration">The <see cref="ILogConfiguration"/> to use when accessing configuration values. </param>
        /// <param name="logCleanupHandler">The <see cref="ILogCleanupHandler"/> to use when accessing log clean up values.</param>
        /// <exception cref="ArgumentNullException">If logger is null.</exception>
        /// <exception cref="ArgumentNullException">If logConfiguration is null.</exception>
        /// <exception cref="ArgumentNullException">If logCleanupHandler is null.</exception>
        public LogConfigurationHandler(ILog logger, ILogConfiguration logConfiguration, ILogCleanupHandler logCleanupHandler)
        {
            if (logger is null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (logCleanupHandler is null)
            {
                throw new ArgumentNullException(nameof(logCleanupHandler));
            }

            if(logConfiguration is null)
            {
                throw new ArgumentNullException(nameof(logConfiguration));
            }

            _logger = logger;
            _logConfiguration = logConfiguration;
            _logCleanupHandler = logCleanupHandler;

            // A missing key gives null, TryParse fails and the warning is logged. A number outside
            // 0 to 100 is ignored without any warning.
            var logThreshold = ConfigurationManager.AppSettings["LogDeleteThreshold"];
            if (int.TryParse(logThreshold, out var logDeleteThreshold))
            {
                if (logDeleteThreshold >= 0 && logDeleteThreshold <= LogForceDeleteTreshold)
                {
                    _logDeleteThreshold = logDeleteThreshold; 
                }
            }
            else
            {
                _logger.LogWarning($"Failed to read LogDeleteThreshold. Reverting to default value");
            }

            // Forced deletion stays off unless the setting parses as a boolean.
            var logForcedDeletion = ConfigurationManager.AppSettings["LogForcedDeletion"];
            if (bool.TryParse(logForcedDeletion, out var forcedDelete))
            {
               _forcedDelete = forcedDelete;
            }
            else
            {
                _logger.LogWarning($"Failed to read LogForcedDeletion. Reverting to default value");
            }
            
            // Any value TimeSpan can parse is accepted here, including zero or negative spans,
            // with no range check.
            var logForcedDeletionTimeSpan = ConfigurationManager.AppSettings["LogForcedDeletionTimeSpan"];
            if (TimeSpan.TryParse(logForcedDeletionTimeSpan, out var forcedDeleteTimeSpan))
            {
                _forcedDeleteTimeSpan = forcedDeleteTimeSpan;
            }
            else
            {
                _logger.LogWarning($"Failed to read LogForcedDeletionTimeSpan. Reverting to default value");
            }

            // Only positive day counts are applied; zero or negative values silently keep the
            // seven-day default.
            var expiredLogsMaximumLifeTimeInDays = ConfigurationManager.AppSettings["ExpiredLogsMaximumLifetimeInDays"];
            if (int.TryParse(expiredLogsMaximumLifeTimeInDays, out var expiredLogsMaximumLifeTime))
            {
                if (expiredLogsMaximumLifeTime > 0)
                {
                    _guaranteedDeletionTimeSpan = TimeSpan.FromDays(expiredLogsMaximumLifeTime);
                }
            }
            else
            {
                _logger.LogWarning("Failed to read ExpiredLogsMaximumLifetimeInDays. Reverting to default value");
            }

            // This becomes both the due time and the period of the hourly timer, so a zero or
            // negative value reaches the Timer constructor unchanged.
            var logDeletionCheckPeriod = ConfigurationManager.AppSettings["LogDeletionCheckPeriod"];
            if(TimeSpan.TryParse(logDeletionCheckPeriod, out var logDeletionCheckPeriodTimeSpan))
            {
                _logDeletionCheckPeriod = logDeletionCheckPeriodTimeSpan;
            }
            else
            {
                _logger.LogWarning("Failed to read LogDeletionCheckPeriod. Reverting to default value");
            }
        }

        /// <summary>
        /// This method handles the start up of the provided services.
        /// </summary>
        /// <remarks>
        /// Currently this handles:
        /// * Normal expired log deletion using a periodic timer regulated by configuration value (one (1) hour by default). </br>
        /// * Guaranteed expired log deletion via a timer that is regulated by configuration value.
        /// </remarks>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task StartAsync()
        {
            // Load the current configuration, if any 
            await _logConfiguration.LoadAsync();

            // The first ordinary cleanup waits one full period instead of running at startup.
            _expiredLogsTimer = new System.Threading.Timer(RemoveExpiredAsync, null, _logDeletionCheckPeriod, _logDeletionCheckPeriod);

            // LastGuaranteedDeletion defaults to DateTime.MinValue, which makes the elapsed time
            // huge and the due time negative, so the guaranteed deletion starts at once.
            var elapsedSinceLastGuaranteedDeletion = DateTime.UtcNow - _logConfiguration.LastGuaranteedDeletion;
            // Example: a seven-day lifetime with the last run two days ago gives a due time of
            // five days.
            var guaranteedDeletionDueTime = _guaranteedDeletionTimeSpan - elapsedSinceLastGuaranteedDeletion;

            if (guaranteedDeletionDueTime < TimeSpan.Zero)
            {
                // guaranteedDeletion is overdue or not set even. Initiate immediately
                guaranteedDeletionDueTime = TimeSpan.Zero;
            }
            else if (guaranteedDeletionDueTime > _guaranteedDeletionTimeSpan)
            {
                _logger.LogWarning("DB LastGuaranteedDeletionTimeStamp results in bigger time span than expected. Reverting to app config TimeSpan value: {0}", _guaranteedDeletionTimeSpan);
                // something is wrong with system time.  
                guaranteedDeletionDueTime = _guaranteedDeletionTimeSpan;
            }

            try
            {
                _logger.LogDebug($"_guaranteedDeletionTimeSpan.Days - '{_guaranteedDeletionTimeSpan.Days}' guaranteedDeletionDueTime - '{guaranteedDeletionDueTime}'");
                
                var guaranteedDeletionChangeValue = _guaranteedDeletionTimeSpan;

                // Timer rejects due times and periods above roughly 49.7 days (uint.MaxValue - 1
                // milliseconds). At 50 days or more the timer instead runs every 24 hours,
                // starting immediately.
                if (_guaranteedDeletionTimeSpan.Days >= 50) // 50 days and more will throw an exception
                {
                    // value out of range initiates trying every day but so we try on startup
                    _logger.LogDebug($"ExpiredLogsMaximumLifetimeInDays out of range");
                    guaranteedDeletionChangeValue = new TimeSpan(24,0,0);
                    guaranteedDeletionDueTime = TimeSpan.Zero;
                }

                // The period is the full lifetime, so each later run is one lifetime after the
                // previous one unless a failure reschedules it.
                _guaranteedDeletionTimer = new System.Threading.Timer(ExecuteGuaranteedDeletionAsync, null, guaranteedDeletionDueTime, guaranteedDeletionChangeValue);
            }
            catch(Exception ex)
            {
                // This is should not happen, but if it does it means we might be in trouble.
                _logger.LogError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This method returns the currently loaded configuration.
        /// </summary>
        /// <remarks>
        /// If the configuration is not already loaded, it will be loaded from the database automatically.
        /// </remarks>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task<ILogConfiguration> LoadConfigurationAsync()
        {
            await _logConfiguration.LoadAsync();
            return _logConfiguration;
        }

        /// <summary>
        /// This method updates the log retention database values with the provided parameters.
        /// </summary>
        /// <remarks>
        /// Log retentions that are 0 will simply use the already loaded configuration retention value.
        /// This method handles the update for the provided parameters and sets LogExpireTime in the database.
        /// </remarks>
        /// <param name="logRetentions">The <see cref="LogRetentions"/> to update the database with.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task UpdateRetentionsAsync(LogRetentions logRetentions)
        {
            // When all three retentions are 0 nothing is written and expiration dates are not
            // recalculated. Any single non-zero value goes through, and the zero entries keep
            // their loaded values.
            if(logRetentions.AuditLogRetention == 0 &&
                logRetentions.SystemLogRetention == 0 &&
                logRetentions.RuleLogRetention == 0)
            {
                return;
            }

            await _logConfiguration.UpdateRetentionsAsync(logRetentions);
            await UpdateExpirationDatesAsync();
        }

        /// <summary>
        /// This method updates the anonymous logging database value with the provided parameter.
        /// </summary>
        /// <param name="enabled">The new anonymous logging value. <c>true</c> if this should be enabled; <c>false</c> if not.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task UpdateAnonymousLoggingAsync(bool enabled)
        {
            // The event fires before persistence and whether or not the stored value changes or
            // the write succeeds.
            OnAnonymousLoggingChanged(enabled);
            await _logConfiguration.UpdateAnonymousLoggingAsync(enabled);
        }

        private async Task UpdateExpirationDatesAsync()
        {
            // Expiration recalculation shares the static gate with both timers so it never
            // overlaps a deletion run.
            await semaphoreSlim.WaitAsync();
            try
            {
                // Each successful call refreshes _lastDeleted, which holds off forced deletion in
                // RemoveExpiredAsync.
                var success = await _logCleanupHandler.UpdateExpirationDatesAsync(_logConfiguration);

                if (success)
                {
                    _logger.LogDebug("Update expiration dates succeeded first time. Previous swap done {0} time ago", (DateTime.UtcNow - _lastDeleted).ToString());
                    _lastDeleted = DateTime.UtcNow;
                }

                // Update a second time
                success = await _logCleanupHandler.UpdateExpirationDatesAsync(_logConfiguration);

                if (success)
                {
                    _logger.LogDebug("Update expiration dates succeeded second time. Previous swap done {0} time ago", (DateTime.UtcNow - _lastDeleted).ToString());
                    _lastDeleted = DateTime.UtcNow;
                }

                _logger.LogInfo("Log retention update completed.");
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// async void timer callback: an exception thrown here is logged, and the next period
        /// tries again.
        /// </summary>
        internal async void RemoveExpiredAsync(object state)
        {
            try
            {
                // The wait sits inside try, so a failed wait would still reach Release in finally.
                await semaphoreSlim.WaitAsync();
                var forceDeleteThreshold = _logDeleteThreshold;
                if (_forcedDelete)
                {
                    // Only when forced deletion is enabled and no removal has succeeded for the
                    // forced-delete span is the threshold raised to 100 for this run.
                    if (_lastDeleted < (DateTime.UtcNow - _forcedDeleteTimeSpan))
                    {
                        // Only if _forcedDelete then wait for _forcedDeleteTimeSpan before logWriter will force everything.
                        forceDeleteThreshold = LogForceDeleteTreshold;
                    }
                }

                await RemoveExpiredAsync(forceDeleteThreshold, "Swap done remove expired.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// async void timer callback sharing the static gate; it always asks for deletion at the
        /// forced threshold.
        /// </summary>
        internal async void ExecuteGuaranteedDeletionAsync(object state)
        {
            try
            {
                await semaphoreSlim.WaitAsync();

                _logger.LogDebug("Begin guaranteed delete.");

                // The second pass runs only if the first succeeded, and the run counts as complete
                // only when both succeed.
                var success = await RemoveExpiredAsync(LogForceDeleteTreshold, "Guaranteed delete first swap done.");

                // Try again to cover edge case where a single request deletes all records but guaranteed delete should finish on first swap 
                if(success)
                {
                    success = await RemoveExpiredAsync(LogForceDeleteTreshold, "Guaranteed delete finished.");
                }

                // Update LastGuaranteed only if success
                if (success)
                {
                    // The timestamp is persisted so that after a restart StartAsync can work out
                    // the remaining wait.
                    await _logConfiguration.UpdateLastGuaranteedDeletionAsync(DateTime.UtcNow);
                }
                else
                {
                    _logger.LogWarning("Guaranteed delete failed. Retrying in 1 hour");
                    // The period is kept under the Timer limit the same way as in StartAsync, and
                    // the next attempt is due one hour from now.
                    var retryPeriod = _guaranteedDeletionTimeSpan.Days >= 50 ? new TimeSpan(24,0,0) : _guaranteedDeletionTimeSpan;
                    // Null-conditional because the timer may already have been disposed.
                    _guaranteedDeletionTimer?.Change(TimeSpan.FromHours(1), retryPeriod);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                _logger.LogWarning("Guaranteed delete failed. Retrying in 1 hour");
                var retryPeriod = _guaranteedDeletionTimeSpan.Days >= 50 ? new TimeSpan(24,0,0) : _guaranteedDeletionTimeSpan;
                _guaranteedDeletionTimer?.Change(TimeSpan.FromHours(1), retryPeriod);
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        private void OnAnonymousLoggingChanged(bool enabled)
        {
            AnonymousLoggingChanged?.Invoke(this, new AnonymousLoggingChangedEventArgs { Enabled = enabled });
        }

        /// <summary>
        /// Shared by both timers. Only a success moves _lastDeleted forward, so failures bring
        /// forced deletion closer.
        /// </summary>
        private async Task<bool> RemoveExpiredAsync(int threshold, string message)
        {
            var success = await _logCleanupHandler.RemoveExpiredAsync(threshold);

            if (success)
            {
                _logger.LogDebug($"{message} Previous swap done {(DateTime.UtcNow - _lastDeleted).ToString()} time ago");
                _lastDeleted = DateTime.UtcNow;
            }

            return success;
        }

        /// <summary>
        /// Only the timers are released. A callback already in progress can still finish after this
        /// returns.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed state (managed objects)
                if (_expiredLogsTimer != null)
                {
                    _expiredLogsTimer.Dispose();
                    _expiredLogsTimer = null;
                }
                if(_guaranteedDeletionTimer != null)
                {
                    _guaranteedDeletionTimer.Dispose();
                    _guaranteedDeletionTimer = null;
                }
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
