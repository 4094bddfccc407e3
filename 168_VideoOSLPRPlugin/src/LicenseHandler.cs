using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.License;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// The plug-in's two licences, as the platform's licence manager activates them: one for each
    /// enabled LPR video source, and one for each country module in use on any of them (a module
    /// used by several sources takes one licence). It keeps the enabled sources and their modules,
    /// asks the platform for them through <see cref="PluginLicenseRequest"/> and reserves them on
    /// <see cref="Save"/>.
    /// </summary>
    public class LicenseHandler
    {
        internal const string VideoSourceLicenseType = Constants.CameraLicenseId;
        internal const string CountryModuleLicenseType = Constants.LibraryLicenseId;

        private readonly object _lock = new object();
        private readonly Dictionary<Guid, VideoSourceLicense> _videoSources = new Dictionary<Guid, VideoSourceLicense>();
        private LicenseInformation _videoSourceLicense;
        private LicenseInformation _countryModuleLicense;

        /// <summary>
        /// The licence id of a country module: its name without the version number at its end.
        /// </summary>
        public static string CountryModuleLicenseId(string countryModule)
        {
            return countryModule.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        /// <summary>
        /// Reads the activated licences and the configured video sources.
        /// </summary>
        public void Init()
        {
            Refresh();
        }

        public void Refresh()
        {
            var licenseManager = EnvironmentManager.Instance.LicenseManager;
            var videoSourceLicense = licenseManager.GetLicense(Common.Constants.LPRPluginDefId, VideoSourceLicenseType);
            var countryModuleLicense = licenseManager.GetLicense(Common.Constants.LPRPluginDefId, CountryModuleLicenseType);
            var items = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Common.Constants.LPRPluginDefId, null, Common.Constants.LPRVideoSourceKind) ?? new List<Item>();

            lock (_lock)
            {
                _videoSourceLicense = videoSourceLicense;
                _countryModuleLicense = countryModuleLicense;
                _videoSources.Clear();
                foreach (var item in items)
                {
                    RegisterVideoSource(new VideoSourceItem(item));
                }
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                _videoSources.Clear();
                _videoSourceLicense = null;
                _countryModuleLicense = null;
            }
        }

        /// <summary>
        /// Takes the source's state as it is configured now: an enabled source holds a licence and
        /// its country modules, a disabled one none.
        /// </summary>
        public void RegisterVideoSource(VideoSourceItem videoSourceItem)
        {
            lock (_lock)
            {
                if (videoSourceItem.Enabled)
                {
                    var countryModules = (videoSourceItem.Config.CountryModules ?? new string[0]).Select(CountryModuleLicenseId).Distinct().ToArray();
                    _videoSources[videoSourceItem.FQID.ObjectId] = new VideoSourceLicense(videoSourceItem.Name, countryModules);
                }
                else
                {
                    _videoSources.Remove(videoSourceItem.FQID.ObjectId);
                }
            }
        }

        public void UnregisterVideoSource(Guid videoSourceId)
        {
            lock (_lock)
            {
                _videoSources.Remove(videoSourceId);
            }
        }

        /// <summary>
        /// Reserves the licences of the enabled sources and their country modules on the server.
        /// </summary>
        public void Save()
        {
            foreach (var licenseInformation in PluginLicenseRequest)
            {
                EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.SaveLicenseInformation(licenseInformation);
            }
        }

        public Collection<LicenseInformation> PluginLicenseRequest
        {
            get
            {
                lock (_lock)
                {
                    var videoSources = _videoSources.Select(source => new LicenseItem { Id = source.Key.ToString(), Name = source.Value.Name });
                    var countryModules = UsedCountryModules.Select(countryModule => new LicenseItem { Id = countryModule, Name = countryModule });
                    return new Collection<LicenseInformation>
                    {
                        CreateRequest(VideoSourceLicenseType, Strings.VideoSourceLicense, videoSources),
                        CreateRequest(CountryModuleLicenseType, Strings.CountryModuleLicense, countryModules)
                    };
                }
            }
        }

        public int VideoSourceLicenseAvailable
        {
            get
            {
                lock (_lock)
                {
                    return (_videoSourceLicense?.Counter ?? 0) - _videoSources.Count;
                }
            }
        }

        public int CountryModuleLicenseAvailable
        {
            get
            {
                lock (_lock)
                {
                    return (_countryModuleLicense?.Counter ?? 0) - UsedCountryModules.Count;
                }
            }
        }

        /// <summary>
        /// The licence ids of the country modules that the enabled sources use.
        /// </summary>
        public Collection<string> UsedCountryModules
        {
            get
            {
                lock (_lock)
                {
                    return new Collection<string>(_videoSources.Values.SelectMany(source => source.CountryModules).Distinct().OrderBy(id => id, StringComparer.Ordinal).ToList());
                }
            }
        }

        /// <summary>
        /// The country modules that the sources other than <paramref name="videoSourceId"/> use;
        /// <paramref name="licensesHeldByVideoSource"/> counts the modules that only this source uses,
        /// whose licences it would free.
        /// </summary>
        public List<string> GetOtherUsedCountryModules(Guid videoSourceId, out int licensesHeldByVideoSource)
        {
            lock (_lock)
            {
                var others = new HashSet<string>(_videoSources.Where(source => source.Key != videoSourceId).SelectMany(source => source.Value.CountryModules));
                licensesHeldByVideoSource = _videoSources.TryGetValue(videoSourceId, out var own) ? own.CountryModules.Count(id => !others.Contains(id)) : 0;
                return others.ToList();
            }
        }

        public bool TrialMode
        {
            get
            {
                lock (_lock)
                {
                    return _videoSourceLicense?.TrialMode ?? false;
                }
            }
        }

        /// <summary>
        /// When the video source licence expires (UTC); the earliest date if none is activated.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                lock (_lock)
                {
                    return _videoSourceLicense?.Expire ?? DateTime.MinValue;
                }
            }
        }

        private static LicenseInformation CreateRequest(string licenseType, string name, IEnumerable<LicenseItem> items)
        {
            return new LicenseInformation
            {
                PluginId = Common.Constants.LPRPluginDefId,
                LicenseType = licenseType,
                Name = name,
                CounterMethod = LicenseInformation.CounterMethodEnum.CountByItemIdentifications,
                ItemIdentifications = new Collection<LicenseItem>(items.ToList())
            };
        }

        private sealed class VideoSourceLicense
        {
            public VideoSourceLicense(string name, string[] countryModules)
            {
                Name = name;
                CountryModules = countryModules;
            }

            public string Name { get; }

            public string[] CountryModules { get; }
        }
    }
}
