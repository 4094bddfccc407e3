/*
 * Keeps an in-memory registry of concurrent license uses for the whole process, with a new Guid as
 * the key of each registration. Every instance shares one static dictionary and one lock, so the
 * WCF operations and the background flush work on the same data. A registration lasts only while
 * it is refreshed within ten minutes. FlushOldRegistrations, called from the background thread,
 * drops the older ones.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.License;

namespace LicenseService.Background
{
    internal class LicenseService : ILicenseService
    {
        /// <summary>
        /// This is static so that every service instance and FlushOldRegistrations see one map.
        /// Each read and write takes _lockObject, because Dictionary is not thread-safe.
        /// </summary>
        private static Dictionary<Guid, LicenseTag> _registeredUse = new Dictionary<Guid, LicenseTag>();
        private static object _lockObject = new object();

        public Guid RegisterConcurrentUse(ConcurrentLicenseUsed concurrentLicenseUsed)
        {
            Guid id = Guid.NewGuid();

            LicenseTag tag = new LicenseTag() { Id = id, ConcurrentLicenseUsed = concurrentLicenseUsed, LastRefresh = DateTime.UtcNow };
            lock (_lockObject)
            {
                _registeredUse.Add(id, tag);
            }
            return id;
        }

        public void ReRegisterConcurrentUse(Guid registerId)
        {
            lock (_lockObject)
            {
                // An unknown id, or one already flushed, is ignored silently. A client that
                // refreshes after expiry gets no error and stays unregistered.
                if (_registeredUse.ContainsKey(registerId))
                {
                    LicenseTag data = _registeredUse[registerId];
                    data.LastRefresh = DateTime.UtcNow;
                }
            }
        }

        public void UnRegisterConcurrentUse(Guid registerId)
        {
            lock (_lockObject)
            {
                if (_registeredUse.ContainsKey(registerId))
                {
                    _registeredUse.Remove(registerId);
                }
            }
        }

        public List<ConcurrentLicenseUsed> GetConcurrentLicenses(Guid pluginId, string licenseType)
        {
            lock (_lockObject)
            {
                List<ConcurrentLicenseUsed> retVal = new List<ConcurrentLicenseUsed>();
                foreach (LicenseTag tag in _registeredUse.Values)
                {
                    // A use matches only when both values match. The string == comparison is
                    // ordinal and case-sensitive.
                    if (tag.ConcurrentLicenseUsed.PluginId == pluginId && tag.ConcurrentLicenseUsed.LicenseType == licenseType)
                    {
                        retVal.Add(tag.ConcurrentLicenseUsed);
                    }
                }
                return retVal;
            }
        }

        internal static void FlushOldRegistrations()
        {
            lock (_lockObject)
            {
                // The ids are collected first, because removing entries while enumerating Values
                // would throw.
                List<Guid> remove = new List<Guid>();

                foreach (LicenseTag tag in _registeredUse.Values)
                {
                    // Example: an entry last refreshed at minute 0 survives until minute 10, and
                    // the next flush after that removes it.
                    if (tag.LastRefresh + TimeSpan.FromMinutes(10) < DateTime.UtcNow)
                    {
                        remove.Add(tag.Id);
                    }
                }

                foreach (Guid id in remove)
                {
                    _registeredUse.Remove(id);
                }
            }
        }
    }

    /// <summary>
    /// Holds one registration: its id, the caller's usage data, and the UTC time of the last
    /// register or refresh, which the flush compares with the current time.
    /// </summary>
    internal class LicenseTag
    {
        internal Guid Id;
        internal ConcurrentLicenseUsed ConcurrentLicenseUsed;
        internal DateTime LastRefresh;
    }
}
