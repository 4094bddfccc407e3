/*
 * Per-server cache of service location lists, keyed by the server id's Guid, with a fetch time per
 * server that sets a ten-minute expiry. StoreServiceUriInfoList replaces a server's list and
 * stamps it with the current UTC time. Both lookups first check that stamp; if the entry has
 * expired, they drop it and report a miss, so the caller must fetch the list again and store it.
 * Every method locks the cache dictionary, which keeps the two dictionaries in step.
 */
using System;
using System.Collections.Generic;

using static VideoOS.Platform.Configuration;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// The helper class is responsible for caching service locations for future calls.
    /// Because service can know pore than one service location, we store it as List&lt;ServiceURIInfo&gt;.
    /// </summary>
    internal static class ServiceUtilCache
    {
        #region Private Fields

        /// <summary>
        /// Lists are kept by reference as passed in, so the caller that stored a list and any later
        /// reader share the same object.
        /// </summary>
        private static Dictionary<Guid, List<ServiceURIInfo>> _serviceCache = new Dictionary<Guid, List<ServiceURIInfo>>();
        private static Dictionary<Guid, DateTime> _serviceFetchTime = new Dictionary<Guid, DateTime>();

        #endregion
        #region Internal Methods

        internal static void StoreServiceUriInfoList(ServerId serverId, List<ServiceURIInfo> serviceUriInfoList)
        {
            // Both dictionaries change under one lock, so a reader never sees a list without its
            // timestamp.
            lock (_serviceCache)
            {
                _serviceCache[serverId.Id] = serviceUriInfoList;
                _serviceFetchTime[serverId.Id] = DateTime.UtcNow;
            }
        }

        internal static bool GetServiceUriInfo(ServerId serverId, Guid serviceType, out ServiceURIInfo? serviceUriInfo)
        {
            lock (_serviceCache)
            {
                serviceUriInfo = null;

                // Example: if the list was stored at 12:00:00 UTC, then at 12:10:01 the stamp plus
                // ten minutes is earlier than now, so the entry is flushed; at exactly 12:10:00
                // the strict less-than still treats it as fresh.
                if (_serviceFetchTime.ContainsKey(serverId.Id) &&
                    _serviceFetchTime[serverId.Id] + TimeSpan.FromMinutes(10) < DateTime.UtcNow)
                {
                    // Flush takes the same lock again, which works because the Monitor lock is
                    // reentrant for the thread that already holds it.
                    Flush(serverId);
                    return false;
                }

                if (!_serviceCache.ContainsKey(serverId.Id))
                    return false;

                // The first entry of the requested type wins; later entries of the same type are
                // never returned.
                foreach (ServiceURIInfo item in _serviceCache[serverId.Id])
                {
                    if (item.Type == serviceType)
                    {
                        serviceUriInfo = item;
                        return true;
                    }
                }
                // When nothing matches, including when the list is empty, serviceUriInfo stays
                // null.
                return false;

            }
        }

        internal static List<ServiceURIInfo> GetServiceUriInfoList(ServerId serverId)
        {
            lock (_serviceCache)
            {
                if (_serviceFetchTime.ContainsKey(serverId.Id) &&
                    _serviceFetchTime[serverId.Id] + TimeSpan.FromMinutes(10) < DateTime.UtcNow)
                {
                    Flush(serverId);
                    // An expired or missing entry gives null, not an empty list, so callers must
                    // check for null.
                    return null;
                }

                if (!_serviceCache.ContainsKey(serverId.Id))
                    return null;

                // The cached list itself is returned and is read by the caller after the lock is
                // released.
                return _serviceCache[serverId.Id];
            }
        }

        /// <summary>
        /// Clears every server, so each lookup misses until a list is stored again.
        /// </summary>
        internal static void Flush()
        {
            lock (_serviceCache)
            {
                _serviceCache.Clear();
                _serviceFetchTime.Clear();
            }
        }

        internal static void Flush(ServerId serverId)
        {
            lock (_serviceCache)
            {
                // Removing an id that is not present does nothing.
                if (_serviceCache.ContainsKey(serverId.Id))
                    _serviceCache.Remove(serverId.Id);

                if (_serviceFetchTime.ContainsKey(serverId.Id))
                    _serviceFetchTime.Remove(serverId.Id);
            }
        }

        #endregion
    }
}
