using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.Event
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Triggers the delete expired events in intervals.
    /// Calculates the percentage of events which should be deleted.
    /// </summary>
    internal class EventCleanUp : IDisposable
    {
        /// <summary>
        /// Both dependencies are checked for null in the constructor, so the cleanup methods can
        /// use them without further checks.
        /// </summary>
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private readonly IConfigFilterManager _configFilterManager;
        private Timer _timer;
        // last time when we executed event retention
        private DateTime _lastDeleted = DateTime.UtcNow;
        /// <summary>
        /// Percentage handed to EventCleanUpHandler.DeleteExpired on each hourly run; the
        /// EventDeleteThreshold app setting may replace it.
        /// </summary>
        private int _eventDeleteThreshold = 20;
        // how long we wait until we do the forced delete, which deletes all
        private readonly static TimeSpan _forcedDeleteTimeSpan = TimeSpan.FromHours(12);
        /// <summary>
        /// Only a value that parses as a boolean sets this; an absent or unparsable
        /// EventForcedDeletion setting leaves forced deletion off.
        /// </summary>
        private bool _forcedDelete;
        private readonly object _padlock = new object();

        /// <summary>
        /// Constructor
        /// Reads the app settings and applies the config if any. 
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public EventCleanUp(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager)
        {
            if (eventRetentionConfig == null)
            {
                throw new ArgumentNullException("eventRetentionConfig");
            }

            if (configFilterManager == null)
            {
                throw new ArgumentNullException("configFilterManager");
            }

            _eventRetentionConfig = eventRetentionConfig;
            _configFilterManager = configFilterManager;

            // read from app.config, default 20%, can be 0-100
            var deleteThresholdSetting = ConfigurationManager.AppSettings["EventDeleteThreshold"];
            int eventDeleteThreshold;
            if (int.TryParse(deleteThresholdSetting, out eventDeleteThreshold))
            {
                // Values outside 0-100 and non-numeric settings are ignored, so the default of 20
                // stays.
                if (eventDeleteThreshold >= 0 && eventDeleteThreshold <= 100)
                {
                    _eventDeleteThreshold = eventDeleteThreshold;
                }
            }
            var forcedDeleteSetting = ConfigurationManager.AppSettings["EventForcedDeletion"];
            bool forcedDelete;
            if (bool.TryParse(forcedDeleteSetting, out forcedDelete))
            {
                _forcedDelete = forcedDelete;
            }
        }

        /// <summary>
        /// Start triggering the cleanup logic
        /// </summary>
        public void Start()
        {
            // run once every hour, starting from an hour from now
            var interval = (long)TimeSpan.FromHours(1).TotalMilliseconds;
            // The first run comes one hour after Start, not immediately; calling Start twice would
            // leave the first timer running, since the reference is overwritten without disposing
            // it.
            _timer = new Timer(DeleteExpired, null, interval, interval);
        }

        /// <summary>
        /// Deletes expired
        /// </summary>
        private void DeleteExpired(object state)
        {
            // default to just existing setting
            var percentageToDelete = _eventDeleteThreshold;
            // 0 never deletes, we allow for forced deletion, which deletes all old events
            if (_forcedDelete && _lastDeleted < DateTime.UtcNow - _forcedDeleteTimeSpan)
            {
                // A forced run happens only when the last successful delete is more than 12 hours
                // old, e.g. last success at 00:00 UTC means the 13:00 tick deletes 100%.
                percentageToDelete = 100;
            }

            // Serializes hourly deletes with retention updates so both heavy database operations
            // never run at once in this instance.
            lock (_padlock)
            {
                if (EventCleanUpHandler.DeleteExpired(percentageToDelete))
                {
                    // Only a successful delete resets the clock, so repeated failures keep the
                    // forced-delete window counting and the next run after 12 hours deletes all.
                    _lastDeleted = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Update the events expiration (delete event based on retention)
        /// NOTE Use with caution as db server can be put under stress of this heavy query.
        /// </summary>
        /// <returns></returns>
        public async Task UpdateEventsExpiration()
        {
            // Runs the blocking, lock-held retention update on a pool thread so the caller is not
            // blocked while waiting for the lock.
            await Task.Run(() => UpdateEventsExpirationTask()); 
        }

        /// <summary>
        /// Holds the same lock as the hourly delete for the whole update, including both passes.
        /// </summary>
        private void UpdateEventsExpirationTask()
        {
            lock (_padlock)
            {
                // the update might get run on the delete (throws timeout exceptions when run without delay)            
                if (EventCleanUpHandler.UpdateRetention(_eventRetentionConfig, _configFilterManager))
                {
                    // A successful retention update counts as a delete for the forced-delete
                    // timing.
                    _lastDeleted = DateTime.UtcNow;
                }
                // run it again as otherwise we might end up in a cycle where with one event in database,
                // but we cannot reach it as query assumes the retention is something else
                if (EventCleanUpHandler.UpdateRetention(_eventRetentionConfig, _configFilterManager))
                {
                    _lastDeleted = DateTime.UtcNow;
                }
                Log.Info(this, "Event retention update complete." );
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose of this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose off the object
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The timer is nulled so a second Dispose call does nothing.
            if (disposing && _timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        #endregion
    }
}
