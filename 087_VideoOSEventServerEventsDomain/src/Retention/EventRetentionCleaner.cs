/*
 * Deletes expired events on an hourly timer and recomputes stored expirations on request, both
 * through the retention repository. One lock serializes timer deletions and expiration updates, so
 * two of them never run at the same time. Each successful delete or update stamps _lastDeleted.
 * When forced deletion is enabled in app settings and no success has been stamped for 12 hours,
 * the next delete pass raises the threshold percent to 100. Start must be called to arm the timer,
 * and Dispose stops it.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Retention
{
    public sealed class EventRetentionCleaner : IDisposable
    {
        /// <summary>
        /// Age of the last successful delete or update after which a delete pass with forced
        /// deletion on uses threshold 100.
        /// </summary>
        private static readonly TimeSpan ForcedDeleteTimeSpan = TimeSpan.FromHours(12);
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IEventRetentionRepository _eventRetentionRepository;
        private readonly ILogger _logger;
        private Timer _timer;
        private readonly bool _forcedDelete;
        /// <summary>
        /// Starts at construction time, so the 12-hour forced window runs from creation until the
        /// first success.
        /// </summary>
        DateTime _lastDeleted = DateTime.UtcNow;
        /// <summary>
        /// Percent handed to the repository's DeleteExpired. The EventDeleteThreshold app setting
        /// replaces it only when it parses to a value from 0 to 100, so "150" or "abc" keeps 20.
        /// </summary>
        private readonly int _eventDeleteThreshold = 20;
        private readonly object _padlock = new object();

        public EventRetentionCleaner(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager, IEventRetentionRepository eventRetentionRepository, ILogger logger)
        {
            _eventRetentionConfig = eventRetentionConfig ?? throw new ArgumentNullException(nameof(eventRetentionConfig));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _eventRetentionRepository = eventRetentionRepository ?? throw new ArgumentNullException(nameof(eventRetentionRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            if (int.TryParse(ConfigurationManager.AppSettings["EventDeleteThreshold"], out var eventDeleteThreshold))
            {
                if (eventDeleteThreshold >= 0 && eventDeleteThreshold <= 100)
                {
                    _eventDeleteThreshold = eventDeleteThreshold;
                }
            }

            // A missing or unparsable EventForcedDeletion leaves forced deletion off;
            // bool.TryParse accepts "true" or "false" in any letter case.
            if (bool.TryParse(ConfigurationManager.AppSettings["EventForcedDeletion"], out var eventForcedDeletion))
            {
                _forcedDelete = eventForcedDeletion;
            }
        }

        public void Start()
        {
            var period = (int)TimeSpan.FromHours(1).TotalMilliseconds;
            // The first callback fires one hour after Start, then every hour on a thread-pool
            // thread.
            _timer = new Timer(DeleteExpired, null, period, period);
        }

        public async Task UpdateEventsExpirationAsync()
        {
            // Runs the blocking repository work on the thread pool. Exceptions are not caught here
            // and reach the awaiting caller, unlike the timer path, which logs them.
            await Task.Run(
                () =>
                    {
                        // The main effect of this lock is that there will only be one
                        // update at a time.
                        lock (_padlock)
                        {
                            // Running UpdateRetention twice is done to make the whole operation unsensitive to sudden disconnect during operation
                            if (_eventRetentionRepository.UpdateRetention(_eventRetentionConfig, _configFilterManager))
                            {
                                _lastDeleted = DateTime.UtcNow;
                            }

                            if (_eventRetentionRepository.UpdateRetention(_eventRetentionConfig, _configFilterManager))
                            {
                                _lastDeleted = DateTime.UtcNow;
                            }
                
                            _logger.LogInformation("Event retention update complete.");
                        }
                    });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The timer is the only resource released here; clearing the field makes a repeated
        /// Dispose do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && _timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
        /// <summary>
        /// Timer callback. Example: threshold 20 with forced deletion on; if the last success was
        /// 13 hours ago the pass uses 100, and if it was 2 hours ago it uses 20. Exceptions are
        /// logged with their message only, so the timer keeps firing.
        /// </summary>
        private void DeleteExpired(object state)
        {
            try
            {
                var tresholdPercent = _eventDeleteThreshold;
                if (_forcedDelete && _lastDeleted < DateTime.UtcNow - ForcedDeleteTimeSpan)
                {
                    tresholdPercent = 100;
                }
                lock (_padlock)
                {
                    if (_eventRetentionRepository.DeleteExpired(tresholdPercent))
                    {
                       _lastDeleted = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"DeleteExpired: {e.Message}");
            }
        }
    }
}
