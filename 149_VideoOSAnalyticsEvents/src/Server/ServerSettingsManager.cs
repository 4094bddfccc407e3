/*
 * Holds the configuration received from the management server: the general settings with their
 * allow list, and the configured analytics events indexed by name. The update methods build new
 * collections outside the lock and swap them in under the writer lock. Readers holding the reader
 * lock therefore see either the old set or the new one, never a mix. IsAuthorized checks sender
 * addresses against the allow list, while GetHostItem and RefreshDevices pass through to a
 * HostResolver created for the given server type. The loaded flags only ever change from false to
 * true.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using VideoOS.Analytics.Events.Settings;
    using Platform;

    /// <summary>
    /// Utility class holding the server settings, the analytics events and the allowed hosts
    /// </summary>
    public class ServerSettingsManager
    {
        #region Private fields

        /// <summary>
        /// Replaced as a whole by UpdateAnalyticsEvents and never edited in place; null until the
        /// first update.
        /// </summary>
        private Dictionary<string, IAnalyticsEvent> _analyticsEvents;
        private IGeneralSettings _generalSettings;
        private bool _analyticsEventsLoaded;
        private bool _generalSettingsLoaded;
        private readonly HostResolver _hostResolver;
        private readonly ReaderWriterLock _readerWriterLock = new ReaderWriterLock();

        /// <summary>
        /// HashSet is used to match IP address to the allowList
        /// </summary>
        private HashSet<string> _allowedHosts = new HashSet<string>();

        #endregion Private fields

        #region Constructors

        public ServerSettingsManager(string serverType)
        {
            _hostResolver = new HostResolver(serverType);
        }

        #endregion Constructors

        /// <summary>
        /// Returns true if the _analyticsEvents are loaded
        /// </summary>
        public bool AnalyticsEventsLoaded
        {
            get { return _analyticsEventsLoaded; }
        }

        /// <summary>
        /// return true if the _generalSettings are loaded
        /// </summary>
        public virtual bool GeneralSettingsLoaded
        {
            get { return _generalSettingsLoaded; }
        }

        /// <summary>
        /// Indicates if all for the server settings are loaded - should be run before processing any notification
        /// </summary>
        /// <returns>true if the _analyticsEvents and _generalSettings are loaded</returns>
        public bool SettingsLoaded()
        {
            // Both flags are set only by the update methods, each inside its writer lock.
            return _analyticsEventsLoaded && _generalSettingsLoaded;
        }

        /// <summary>
        /// Port the service will listen on according to configuration
        /// </summary>
        public virtual int Port
        {
            get
            {
                _readerWriterLock.AcquireReaderLock(-1);
                try
                {
                    if (_generalSettings != null)
                    {
                        return _generalSettings.Port;
                    }

                    // Throws instead of returning a default, unlike Enabled, which reports false
                    // when nothing is loaded.
                    throw new Exception("Configuration: General settings not loaded");
                }
                finally
                {
                    _readerWriterLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Indicates if the service is enabled according to configuration
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                _readerWriterLock.AcquireReaderLock(-1);
                try
                {
                    if (_generalSettings != null)
                    {
                        return _generalSettings.ServiceEnabled;
                    }

                    // Return false, since this indicates that no information is available and the service should not listen on a port
                    return false;
                }
                finally
                {
                    _readerWriterLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Updates the list of Analytics Events from Management Server
        /// </summary>
        public virtual void UpdateAnalyticsEvents(List<Item> eventItems)
        {
            // A null list is ignored and leaves the previous events and the loaded flag unchanged.
            // An empty list installs an empty set and still marks events as loaded.
            if (eventItems != null)
            {
                Dictionary<string, IAnalyticsEvent> analyticsEvents = CreateAnalyticsEvents(eventItems);

                _readerWriterLock.AcquireWriterLock(-1);
                try
                {
                    _analyticsEvents = analyticsEvents;
                    _analyticsEventsLoaded = true;
                }
                finally
                {
                    _readerWriterLock.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Updates settings from Management Server
        /// </summary>
        public virtual void UpdateGeneralSettings(IGeneralSettings generalSettings)
        {
            if (generalSettings != null)
            {
                // CreateAllowedHosts can block on DNS resolution, so it runs before the writer
                // lock is taken.
                HashSet<string> allowedHosts = CreateAllowedHosts(generalSettings);
                // The loopback addresses are allowed whenever general settings exist, whatever the
                // configured list holds.
                AddLocalHostAddresses(allowedHosts);

                _readerWriterLock.AcquireWriterLock(-1);
                try
                {
                    // All three fields are assigned under one lock, so IsAuthorized never pairs
                    // new settings with the old host set.
                    _allowedHosts = allowedHosts;
                    _generalSettings = generalSettings;
                    _generalSettingsLoaded = true;
                }
                finally
                {
                    _readerWriterLock.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Get the Analytics Event that match incoming event name
        /// </summary>
        public virtual IAnalyticsEvent GetAnalyticsEvent(string message)
        {
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                IAnalyticsEvent eventValue;
                // Names must match exactly, since the dictionary uses the default case-sensitive
                // comparer. A null message makes TryGetValue throw ArgumentNullException, which
                // propagates after the lock is released.
                if (_analyticsEvents != null && _analyticsEvents.TryGetValue(message, out eventValue))
                {
                    return eventValue;
                }
            }
            finally
            {
                _readerWriterLock.ReleaseReaderLock();
            }

            return null;
        }

        /// <summary>
        /// Check if the passed IP address (both IPv4 and IPv6) is accepted based on the list of allowedHosts
        /// in the General settings
        /// </summary>
        public bool IsAuthorized(string address)
        {
            UriHostNameType type;
            address = AddressUtility.FormatAddress(address, out type);
            if (!string.IsNullOrEmpty(address))
            {
                _readerWriterLock.AcquireReaderLock(-1);
                try
                {
                    // Rejects every address until general settings are loaded. With
                    // SecurityEnabled false, any address that normalizes is accepted; an address
                    // that cannot be normalized is refused even then.
                    return GeneralSettingsLoaded && (_generalSettings.SecurityEnabled == false || (_allowedHosts != null && _allowedHosts.Contains(address)));
                }
                finally
                {
                    _readerWriterLock.ReleaseReaderLock();
                }
            }
            else
            {
                return false;
            }
        }

        public virtual void RefreshDevices()
        {
            _hostResolver.RefreshDevices();
        }

        public Item GetHostItem(string address)
        {
            return _hostResolver.GetHostItem(address);
        }

        #region Private methods and implementation

        /// <summary>
        /// Adds IPv4 and IPv6 localhost (test) addresses
        /// </summary>
        private static void AddLocalHostAddresses(HashSet<string> addresses)
        {
            UriHostNameType type;
            string localhost = AddressUtility.FormatAddress("127.0.0.1", out type);
            if (!addresses.Contains(localhost))
            {
                addresses.Add(localhost);
            }

            localhost = AddressUtility.FormatAddress("::1", out type);
            if (!addresses.Contains(localhost))
            {
                addresses.Add(localhost);
            }
        }

        /// <summary>
        /// Keeps only items that implement IAnalyticsEvent and have a non-empty name; for duplicate
        /// names the first item wins.
        /// </summary>
        private Dictionary<string, IAnalyticsEvent> CreateAnalyticsEvents(List<Item> eventItems)
        {
            Dictionary<string, IAnalyticsEvent> result = new Dictionary<string, IAnalyticsEvent>();
            if (eventItems != null)
            {
                foreach (Item item in eventItems)
                {
                    IAnalyticsEvent analyticsEvent = item as IAnalyticsEvent;
                    if (analyticsEvent != null)
                    {
                        string name = analyticsEvent.Name;
                        if (!string.IsNullOrEmpty(name) && !result.ContainsKey(name))
                        {
                            result.Add(name, analyticsEvent);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each entry is normalized. A DNS name adds both its resolved addresses and the name
        /// itself, so senders matching either one pass. If resolution fails, only the name is
        /// added. Names are resolved only here, so a later DNS change takes effect on the next
        /// UpdateGeneralSettings.
        /// </summary>
        private static HashSet<string> CreateAllowedHosts(IGeneralSettings generalSettings)
        {
            HashSet<string> result = new HashSet<string>();
            if (generalSettings.AllowedHosts != null)
            {
                foreach (string address in generalSettings.AllowedHosts)
                {
                    UriHostNameType type;
                    string formatted = AddressUtility.FormatAddress(address, out type);
                    if (!string.IsNullOrEmpty(formatted) && !result.Contains(formatted))
                    {
                        if (type == UriHostNameType.Dns)
                        {
                            var hosts = AddressUtility.ResolveDNS(formatted);
                            if (hosts != null)
                            {
                                foreach (string host in hosts)
                                {
                                    if (!result.Contains(host))
                                    {
                                        result.Add(host);
                                    }
                                }
                            }
                            result.Add(formatted);
                        }
                        else
                        {
                            result.Add(formatted);
                        }
                    }
                }
            }

            return result;
        }

        #endregion Private methods and implementation
    }
}
