using System;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Config;
using VideoOS.EventServer.Events.Domain.Retention;


namespace VideoOS.Event.Server.Event
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Helps low level interaction with the event handling
    /// </summary>
    internal class EventManager : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Retention settings are written here before the cleanup object applies them to the
        /// database.
        /// </summary>
        private readonly  IEventRetentionConfig _eventRetentionConfig;
        private EventCleanUp _eventCleanUp;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EventManager(IEventRetentionConfig eventRetentionConfig, EventCleanUp eventCleanUp)
        {
            if (eventRetentionConfig == null)
            {
                throw new ArgumentNullException("eventRetentionConfig");
            }
            if (eventCleanUp == null)
            {
                throw new ArgumentNullException("eventCleanUp");
            }
            
            _eventRetentionConfig = eventRetentionConfig;
            _eventCleanUp = eventCleanUp;
        }

        /// <summary>
        /// Start cleanup tasks
        /// </summary>
        public void Start()
        {
            // Starting cleanup only arms its hourly timer; no delete runs at once.
            _eventCleanUp.Start();
        }

        /// <summary>
        /// Update the LPR events expiration with new values
        /// </summary>
        /// <param name="daysToKeepLPREvents">Number of days to keep LPR events(>=0).</param>
        /// <param name="enforceUpdate">Should the update be enforced i.e. even though the value has not changed?</param>
        public async void UpdateEventsExpiration(int daysToKeepLPREvents, bool enforceUpdate = false)
        {
            // Any negative value means "leave LPR retention unchanged"; zero is accepted and
            // applied.
            if (daysToKeepLPREvents > -1)
            {
                // LPR server and license plate match list events always share the same retention
                // in days.
                _eventRetentionConfig.SetEventGroupRetention(EventRetentionGroupIds.LPRServer, daysToKeepLPREvents);
                _eventRetentionConfig.SetEventGroupRetention(EventRetentionGroupIds.LicensePlateMatchLists, daysToKeepLPREvents);
                // A new LPR retention value always triggers the database update, regardless of the
                // caller's flag.
                enforceUpdate = true;
            }

            if (enforceUpdate)
            {
                try
                {
                    await _eventCleanUp.UpdateEventsExpiration();
                }
                catch (Exception ex)
                {
                    Log.Error(this, "Updating events expiration failed.", ex);
                }
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>Releases the resources used by this instance.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged 
        /// resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This manager disposes the cleanup object it was given, so that object must not be
            // shared with another owner.
            if (disposing && _eventCleanUp != null)
            {
                _eventCleanUp.Dispose();
                _eventCleanUp = null;
            }
        }
        #endregion
    }
}
