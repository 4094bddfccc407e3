/*
 * Holds one process-wide, lock-guarded copy of LPR configuration: license plate lists, country
 * codes, video sources and plate styles. Each Update method merges or replaces its collection
 * under one shared lock. It then raises ConfigurationSettingsChangedEvent after the lock is
 * released, so handlers can read the properties back without blocking on it. The read properties
 * return array snapshots taken under the lock, so callers can enumerate them while updates run.
 * CloseInstance drops the singleton, and the next Instance access builds an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.Communication.Info;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.Communication
{
    public sealed class ConfigurationSettingsCache
    {
        /// <summary>
        /// Keyed by list Id, and the first list seen for an Id is kept. Later updates with the same
        /// Id, even for another site, are ignored.
        /// </summary>
        private readonly Dictionary<Guid, ListModel> _licensePlateLists = new Dictionary<Guid, ListModel>();
        private readonly HashSet<string> _countryCodes = new HashSet<string>();
        private readonly Dictionary<Guid, VideoSourceInfo> _videoSources = new Dictionary<Guid, VideoSourceInfo>();
        /// <summary>
        /// Appended to on every update with no duplicate check, so passing the same styles twice
        /// stores them twice.
        /// </summary>
        private readonly List<CountryModuleWithLicensePlateStyles> _licensePlateStyles = new List<CountryModuleWithLicensePlateStyles>();
        private readonly object _lock = new object();

        /// <summary>
        /// Created lazily by Instance and dropped by CloseInstance. References obtained earlier
        /// keep the old object, its data and its subscribers.
        /// </summary>
        private static ConfigurationSettingsCache _instance;

        public static ConfigurationSettingsCache Instance
        {
            get { return _instance ?? (_instance = new ConfigurationSettingsCache()); }
        }

        public static void CloseInstance()
        {
            _instance = null;
        }

        public void UpdateLicensePlateLists(IEnumerable<LicensePlateList> lists, Guid siteId)
        {
            lock (_lock)
            {
                if (lists != null)
                {
                    foreach (LicensePlateList list in lists)
                    {
                        // Existing entries win: a list arriving again with a known Id keeps its
                        // earlier name, site and property definitions here.
                        if (!_licensePlateLists.ContainsKey(list.Id))
                        {
                            _licensePlateLists.Add(list.Id, new ListModel { ListId = list.Id, ListName = list.Name, SiteId = siteId, PropertyDefinition = list.PropertyDefinitions });
                        }
                    }
                }
            }

            // The handler is copied to a local before the null check, so an unsubscribe between
            // check and call cannot leave a null delegate. The event fires even when the input was
            // null and nothing changed.
            var ev = ConfigurationSettingsChangedEvent;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }

        public void UpdateLicensePlateStyles(IEnumerable<CountryModuleWithLicensePlateStyles> lists)
        {
            lock (_lock)
            {
                if (lists != null)
                {
                    foreach (CountryModuleWithLicensePlateStyles list in lists)
                    {
                        _licensePlateStyles.Add(list);
                    }
                }
            }

            var ev = ConfigurationSettingsChangedEvent;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }

        public void UpdateCountryCodes(IEnumerable<string> countryCodes)
        {
            lock (_lock)
            {
                if (countryCodes != null)
                {
                    // Replaces the whole set rather than merging, but only when a sequence is
                    // given. Null keeps the old codes, an empty sequence clears them, and
                    // duplicate codes collapse into one entry.
                    _countryCodes.Clear();
                    foreach (string code in countryCodes)
                    {
                        _countryCodes.Add(code);
                    }
                }
            }

            var ev = ConfigurationSettingsChangedEvent;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }

        public void UpdateVideoSources(IEnumerable<VideoSourceInfo> videoSources)
        {
            lock (_lock)
            {
                if (videoSources != null)
                {
                    foreach (VideoSourceInfo videoSource in videoSources)
                    {
                        // Same first-wins rule as the plate lists: a source whose Id is already
                        // cached is not refreshed.
                        if (!_videoSources.ContainsKey(videoSource.Id))
                        {
                            _videoSources.Add(videoSource.Id, videoSource);
                        }
                    }
                }
            }

            var ev = ConfigurationSettingsChangedEvent;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }

        public event EventHandler ConfigurationSettingsChangedEvent;

        public ICollection<ListModel> LicensePlateLists
        {
            get
            {
                lock (_lock)
                {
                    // ToArray copies under the lock, so the returned collection does not follow
                    // later updates, though the ListModel objects in it are the cached ones.
                    return _licensePlateLists.Values.ToArray();
                }
            }
        }

        public ICollection<string> CountryCodes
        {
            get
            {
                lock (_lock)
                {
                    return _countryCodes.ToArray();
                }
            }
        }

        public ICollection<VideoSourceInfo> VideoSources
        {
            get
            {
                lock (_lock)
                {
                    return _videoSources.Values.ToArray();
                }
            }
        }

        public IEnumerable<CountryModuleWithLicensePlateStyles> LicensePlateStyles
        {
            get
            {
                lock (_lock)
                {
                    return _licensePlateStyles.ToArray();
                }
            }
        }
    }
}
