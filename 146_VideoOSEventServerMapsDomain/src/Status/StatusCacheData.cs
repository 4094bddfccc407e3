using System;
using System.Collections.Generic;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold cached status data
	/// </summary>
    public class StatusCacheData
    {
        /// <summary>
        /// Keyed by element id. The dictionary is created once and never replaced, so callers share
        /// and mutate this same instance.
        /// </summary>
        private Dictionary<string, VisualElementStatus> _sidData;
        private int _queueCount;
        private DateTime _lastUpdated;

		/// <summary>
		/// constructor to use
		/// </summary>
        public StatusCacheData()
        {
            _sidData = new Dictionary<string, VisualElementStatus>();
            QueueCount = 0;
            Updated();
        }

		/// <summary>
		/// Collected id information
		/// </summary>
        public Dictionary<string, VisualElementStatus> SidData
        {
            get { return _sidData; }
        }

		/// <summary>
		/// number of updates
		/// </summary>
        public int QueueCount
        {
            get { return _queueCount; }
            set
            {
                // Negative values are silently ignored and the previous count is kept, so the
                // count never goes below zero.
                if (value >= 0) 
                    _queueCount = value;
            }
        }

		/// <summary>
		/// Returns timestamp of last updat
		/// </summary>
        public DateTime LastUpdated
        {
            get { return _lastUpdated; }
        }

		/// <summary>
		/// Flag state has been updated at timestamp
		/// </summary>
        public void Updated()
        {
            // Local time, not UTC, so comparisons against this stamp must also use local time.
            _lastUpdated = DateTime.Now;
        }

    }
}
