using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Class used to quickly discard discoveries from the same device
    /// </summary>
    internal class QuickDiscardHandler: IQuickDiscardHandler
    {
        /// <summary>
        /// Maps each identifier to the UTC time its discard period ends. This class does no locking
        /// of its own, so callers must serialize access.
        /// </summary>
        private Dictionary<string, DateTime> _discardedAddresses;
        /// <summary>
        /// Stored as a double for use with AddSeconds.
        /// </summary>
        private double _discardSeconds;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="discardSeconds">The time in seconds that a specific identifier should be discarded</param>
        internal QuickDiscardHandler(int discardSeconds)
        {
            _discardedAddresses = new Dictionary<string, DateTime>();
            _discardSeconds = discardSeconds;
        }

        /// <summary>
        /// Determines if the adapter with this identifier should be discarded.
        /// </summary>
        /// <param name="address">The identifier for the adapter.</param>
        /// <returns>True if the adapter identifier should be discarded</returns>
        public bool CanDiscard(string address)
        {
            // Expired entries are removed only when they are asked about again; identifiers that
            // are never seen again stay in the map.
            if (_discardedAddresses.ContainsKey(address))
            {
                //Discard if we don't pass the period
                var span = (_discardedAddresses[address] - DateTime.UtcNow).TotalSeconds;
                // Positive means the expiry is still in the future. For example, an entry stored
                // 600 s ago with a 3600 s period still has 3000 s left.
                if (span > 0)
                {
                    return true;
                }
                //Remove if time is passed
                _discardedAddresses.Remove(address);
            }

            return false;
        }

        /// <summary>
        /// Marking again restarts the full period from now.
        /// </summary>
        public void DiscardAddress(string address)
        {
            if (_discardedAddresses.ContainsKey(address))
            {
                _discardedAddresses[address] = DateTime.UtcNow.AddSeconds(_discardSeconds);
            }
            else
            {
                _discardedAddresses.Add(address, DateTime.UtcNow.AddSeconds(_discardSeconds));
            }
        }
    }
}
