/*
 * Keeps the client's options in a registry keyed by OptionId and moves their values between that
 * registry, the user's server-side custom settings and callers. Init rebuilds the registry in a
 * fixed order. It clears the old state, registers the options, deserializes stored XML from two
 * custom-setting documents and merges the client profile. It then hides or restricts options that
 * offline mode or missing server features cannot support, and raises OptionsLoaded. Callers read
 * clones through GetOption and GetOptions and hand edited options back through Save, which writes
 * only when values really changed; LoadClientProfileAsync fills the client profile, reusing a
 * cached copy when its modification stamp matches the server's.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Clients;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Services.Cache;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers.OptionManagers
{
    public partial class OptionManager : IOptionManager, IDisposable
    {
        [NotNull] private readonly IControllerManager _controllerManager;

        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        private readonly int _optionSettingVersion = 1;
        /// <summary>
        /// Registry of every registered option, keyed by id; Clear empties it and Init refills it,
        /// so lookups made between those calls find nothing.
        /// </summary>
        private readonly Dictionary<OptionId, OptionBase> _options = new();
        /// <summary>
        /// Option XML nodes read from user data whose id could not be parsed, is not registered
        /// here, or whose node could not be read; they are kept rather than dropped.
        /// </summary>
        private readonly List<XmlNode> _unknownServerOptions = new();
        private readonly Dictionary<OptionId, OptionBase> _neverUpdateServerOptions = new();
        private readonly Dictionary<OptionId, OptionBase> _savedAdvancedModeOptions = new();

        /// <summary>
        /// Lazily decoded logo image for empty panes; Clear resets it to null so the next read
        /// decodes the current option value again.
        /// </summary>
        private System.Windows.Media.ImageSource _viewCustomLogoInEmptySpaces;

        private ClientProfile _clientProfile;
        /// <summary>
        /// False while Init is rebuilding the registry and true once all loading and suppression
        /// steps have run.
        /// </summary>
        private bool _optionsLoaded;
        private bool _disposed;

        public event EventHandler<OptionChangedEventArgs> OptionChanged;
        public event EventHandler OptionsLoaded;

        public OptionManager([NotNull] IControllerManager controllerManager)
        {
            // controllerManager is checked with NullCheck before it is stored.
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the _disposed flag is set, and the flag makes repeated calls do nothing
            // further.
            if (!_disposed && disposing)
            {
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Hands out Clone() of the stored option rather than the stored instance, so changes reach
        /// the registry only through Save; returns null for an id that is not registered.
        /// </summary>
        public OptionBase GetOption(OptionId optionId)
        {
            if (_options.TryGetValue(optionId, out var option))
            {
                return (OptionBase)option.Clone();
            }
            return null;
        }

        /// <summary>
        /// The eight fixed groups map straight to resource strings; any other group is looked up in
        /// _optionGroupDisplayTitles, and the OptionGroupUnknown string is the fallback when that
        /// lookup fails.
        /// </summary>
        public static string GetOptionGroupDisplayTitle(OptionGroup optionGroup)
        {
            switch (optionGroup)
            {
                case OptionGroup.Application:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupApplication;
                case OptionGroup.Panes:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupPanes;
                case OptionGroup.Functions:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupFunctions;
                case OptionGroup.GisMap:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupGisMap;
                case OptionGroup.Advanced:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupAdvanced;
                case OptionGroup.Timeline:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupTimeline;
                case OptionGroup.Export:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupExport;
                case OptionGroup.Search:
                    return VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupSearch;
                default:
                    return _optionGroupDisplayTitles.TryGetValue(optionGroup, out var title) ? title : VideoOS.RemoteClient.Application.Managers.Resources.Strings.OptionGroupUnknown;
            }
        }
        public System.Windows.Media.ImageSource ViewCustomLogoInEmptySpaces
        {
            get
            {
                // The image is decoded only while the cache is null; an empty option value leaves
                // it null, so the decode is tried again on the next read.
                if (_viewCustomLogoInEmptySpaces == null)
                {
                    var logoOption = GetOption(OptionId.CustomLogoInEmptyPreviewPanes) as StringOption;
                    var base64String = logoOption.Value;
                    if (base64String.Length > 0)
                    {
                        // Bad base64 or an undecodable image is swallowed and leaves the cache
                        // null instead of throwing to the caller.
                        try
                        {
                            var stream = new MemoryStream(Convert.FromBase64String(base64String));
                            _viewCustomLogoInEmptySpaces = BitmapConverter.BitmapSourceFromStream(stream);
                        }
                        catch
                        {
                            _viewCustomLogoInEmptySpaces = null;
                        }
                    }
                }
                return _viewCustomLogoInEmptySpaces;
            }
        }

        /// <summary>
        /// Collects clones of all options in one group, sorted by their Order value. SortedList.Add
        /// throws ArgumentException if two options in the group share an Order, so Order must be
        /// unique within a group.
        /// </summary>
        public SortedList<int, OptionBase> GetOptions(OptionGroup group)
        {
            SortedList<int, OptionBase> options = new();
            foreach (OptionBase option in _options.Values)
            {
                if (option.OptionGroup == @group)
                {
                    options.Add(option.Order, option.Clone() as OptionBase);
                }
            }

            return options;
        }

        #region Save and read from user database/profile

        /// <summary>
        /// Merges the given options into the registry, with events sent unless sendEvents is false.
        /// The call reports which of the two stored settings generations changed, and only those
        /// are written. Returns true without contacting the server when nothing changed, and false
        /// when the write fails or throws; an exception from the task arrives as an
        /// AggregateException through Result and is caught here.
        /// </summary>
        public bool Save(IList<OptionBase> options, bool sendEvents = true)
        {
            var (changesTo2020R3, changesFrom2021R1) = ApplyOptionsToInternalList(options, sendEvents);

            // Quit if there was no real changes in values compared to internal storage
            if (!changesTo2020R3 && !changesFrom2021R1)
            {
                return true;
            }

            var success = true;
            try
            {
                // Use Task.Run to safely call async method from sync context
                // This avoids deadlock issues with .GetAwaiter().GetResult() on UI thread
                success = Task.Run(async () => 
                    await SaveUserData(changesTo2020R3, changesFrom2021R1, CancellationToken.None)
                ).Result;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Loads options from the user database and applies the client profile
        /// and the server's capabilities to them.
        /// </summary>
        internal void Init(ISystemInformation systemInformation)
        {
            // The flag is dropped before Clear so anything checking it during the rebuild sees the
            // options as not loaded.
            _optionsLoaded = false;
            Clear();

            // Options must be registered before LoadUserData, because stored values are applied
            // only to ids already in _options.
            AddOptions();

            var serverOptions = systemInformation.ServerConfiguration.GetMasterServerOptions();
            LoadUserData(systemInformation.OptionUserDataTo2020R3, systemInformation.OptionUserDataFrom2021R1);

            MergeClientProfile();

            // Hide disable options (In Client Profile or Editable by  user)
            if (_controllerManager.ApplicationController.IsOffline)
            {
                SuppressOption(OptionId.ServerAddress,  false);
                SuppressOption(OptionId.PasswordToServer,  false);
                SuppressOption(OptionId.AutomaticServerLogin, false);
                SuppressOption(OptionId.ProxyAddress, false);
                SuppressOption(OptionId.ProxyUsername, false);
                SuppressOption(OptionId.ProxyPassword, false);
                SuppressOption(OptionId.UseProxyServer, false);
                SuppressOption(OptionId.UseProxyServerLogin, false);
                SuppressOption(OptionId.ProxyPort, false);
                SuppressOption(OptionId.BookmarkLocation, false);
                SuppressOption(OptionId.VideoClipLocation, false);
                SuppressOption(OptionId.AverifyLocation, false);
                SuppressOption(OptionId.AverifyHashtitle, false);
                SuppressOption(OptionId.UserManual, false);
            }

            else
            {
                if (!serverOptions.Bookmark)
                {
                    SuppressOption(OptionId.VideoClipLocation, false);
                    SuppressOption(OptionId.AverifyLocation, false);
                    SuppressOption(OptionId.DefaultBookmarkDescription, false);
                }
            }

            if (!serverOptions.SmartMap)
            {
                SuppressOption(OptionId.ChangeMapProvider, false);
            }
            
            // These four map options are only hidden from the options dialog through
            // HideInOptionsDialog rather than suppressed, and only for servers newer than 24R1
            // without support for other map providers.
            if (!serverOptions.SmartMapOtherProviders && MapUpdateVersionHelper.IsServerNewerThan24R1(systemInformation))
            {
                if (_options.TryGetValue(OptionId.CustomTileRequestUrl, out var customTileRequestUrlOption))
                    customTileRequestUrlOption.HideInOptionsDialog = true;

                if (_options.TryGetValue(OptionId.OpenStreetMapsServer, out var openStreetMapsServerOption))
                    openStreetMapsServerOption.HideInOptionsDialog = true;
                
                if (_options.TryGetValue(OptionId.CustomPanTiltIcon, out var customPanTiltIconOption))
                    customPanTiltIconOption.HideInOptionsDialog = true;
                
                if (_options.TryGetValue(OptionId.CustomPtzPresetIcon, out var customPtzPresetIconOption))
                    customPtzPresetIconOption.HideInOptionsDialog = true;
            }

            if (!serverOptions.AdaptiveStreaming)
            {
                SuppressOption(OptionId.EnableAdaptivePlaybackOption, false);
            }

            // Disable the custom logo choice for empty panes when no custom logo is available on the server.
            var logoInEmptySpacesOption = GetOption(OptionId.CustomLogoInEmptyPreviewPanes) as StringOption;
            // GetOption returns a clone, so reading AvailableOnServer here leaves the registry
            // untouched. A missing logo option counts as unavailable, and either way the
            // CustomLogo choice is disabled in the empty-pane setting.
            if (logoInEmptySpacesOption == null || !logoInEmptySpacesOption.AvailableOnServer) // Check if it's available on the server
            {
                if (_options.TryGetValue(OptionId.WhatToViewInEmptyPreviewPanes, out OptionBase whatToViewInEmptySpacesOption))
                    ((EnumOption)whatToViewInEmptySpacesOption).DisabledUIOptionEnums =
                        new List<Enum>
                            {OptionEmptySpaces.CustomLogo};
            }

            _optionsLoaded = true;
            OptionsLoaded?.Invoke(this, EventArgs.Empty);
            
            // when online and the server does not provide the system language, force the client setting
            if (_controllerManager.ApplicationController?.IsOffline == false)
            {
                if (_options.TryGetValue(OptionId.SystemLanguageOnServer, out var optionBase))
                {
                    // The setting is pinned to ClientSetting for the follow mode, the server value
                    // and the current value alike, so it cannot follow a server that does not
                    // supply it.
                    if (optionBase is EnumOption enumOption && !enumOption.AvailableOnServer)
                    {
                        enumOption.FollowServer = OptionBase.FollowServerType.Forced;
                        enumOption.ServerValue = OptionAvailable.ClientSetting;
                        enumOption.SetValue(OptionAvailable.ClientSetting);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the user's two custom-setting documents one after the other, one per settings
        /// GUID. The returned pair has the same shape that MergeOptionNodes takes.
        /// </summary>
        public static async Task<(CustomSetting userOptionsTo2020R3, CustomSetting userOptionsFrom2021R1)> GetUserOptionsAsync(IControllerManager controllerManager, CancellationToken cancellationToken)
        {
            var userOptionsTo2020R3 = await controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(_optionSettingsGuidTo2020R3, cancellationToken);
            var userOptionsFrom2021R1 = await controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(_optionSettingsGuidFrom2021R1, cancellationToken);
            
            return (userOptionsTo2020R3, userOptionsFrom2021R1);
        }

        /// <summary>
        /// Returns every Option element from the 2020R3 document followed by those from the 2021R1
        /// document. The 2021R1 nodes are read only when 2020R3 XML exists; with no 2020R3 XML the
        /// result is empty whatever the 2021R1 document holds.
        /// </summary>
        internal static IEnumerable<XmlNode> MergeOptionNodes(CustomSetting customSettingTo2020R3, CustomSetting customSettingFrom2021R1)
        {
            var userXml2020R3 = customSettingTo2020R3?.CustomSettingData?.CustomSettingDataXml;
            var userXml2021R1 = customSettingFrom2021R1?.CustomSettingData?.CustomSettingDataXml;

            if (userXml2020R3 != null)
            {
                var optionNodes = userXml2020R3.SelectNodes("//Option")?.Cast<XmlNode>() ?? Enumerable.Empty<XmlNode>();
                var xmlNodes = new List<XmlNode>(optionNodes);

                if (userXml2021R1 != null)
                {
                    xmlNodes.AddRange(userXml2021R1.SelectNodes("//Option")?.Cast<XmlNode>() ?? Enumerable.Empty<XmlNode>());
                }

                return xmlNodes;
            }
            
            return Enumerable.Empty<XmlNode>();
        }

        private void LoadUserData(CustomSetting customSettingTo2020R3, CustomSetting customSettingFrom2021R1)
        {
            var xmlNodes = MergeOptionNodes(customSettingTo2020R3, customSettingFrom2021R1);
            
            // Ids already applied. Because the 2020R3 nodes come first, if id X appears in both
            // documents the 2020R3 node sets its value and the 2021R1 node is skipped. A failed
            // Deserialize does not add the id, so a later node for the same id is still tried.
            var set = new HashSet<OptionId>();
            
            foreach (XmlNode node in xmlNodes)
            {
                try
                {
                    // A node without an optionId attribute makes this throw, and the outer catch
                    // stores the node as unknown.
                    var value = node.Attributes["optionId"].InnerText;
                    if (Enum.TryParse<OptionId>(value, out var optionId))
                    {
                        if (_options.TryGetValue(optionId, out var option))
                        {
                            if (!set.Contains(optionId))
                            {
                                try
                                {
                                    option.Deserialize(node);
                                    set.Add(optionId);
                                }
                                catch (Exception)
                                {
                                    //ignored
                                }
                            }
                        }
                        else // assume it is not known on this client version and we might need it later
                        {
                            _unknownServerOptions.Add(node);
                        }
                    }
                    else // assume it is not known on this client version and we might need it later
                    {
                        _unknownServerOptions.Add(node);
                    }
                }
                catch (Exception)
                {
                    _unknownServerOptions.Add(node);
                }
            }

            // we don't use this option value read, only default path
            if (_options.TryGetValue(OptionId.SnapshotLocation, out var optionSnapshotLocation))
            {
                var snapshotOption = optionSnapshotLocation as StringOption;
                // The stored marker text (matched case-insensitively) is replaced by the user's
                // Personal folder path, and the option is then applied with its new value.
                if (snapshotOption != null && snapshotOption.Value.Equals("ClientProfileSettingDefaultSnapshotPath", StringComparison.InvariantCultureIgnoreCase))
                {
                    snapshotOption.SetValue(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    snapshotOption.ApplyOption(snapshotOption);
                }
            }
        }

        /// <summary>
        /// Resets the registry, the retained unknown nodes, the never-update set and the cached
        /// logo; Init calls it before registering options again.
        /// </summary>
        internal void Clear()
        {
            _options.Clear();
            _unknownServerOptions.Clear();
            _neverUpdateServerOptions.Clear();
            _viewCustomLogoInEmptySpaces = null;
        }

        /// <summary>
        /// Leaves _clientProfile null when there is no system information, when the server does not
        /// offer client profiles, or when the server returns no profile.
        /// </summary>
        internal async Task LoadClientProfileAsync(string userName, SystemInformation systemInformation, CancellationToken cancellationToken)
        {
            if (systemInformation == null)
            {
                _clientProfile = null;
                return;
            }

            if (systemInformation.ServerConfiguration.GetMasterServerOptions().ClientProfile)
            {
                // This first fetch is used for its Id and SettingsLastModified. Those locate the
                // cached copy and decide whether that copy is still current.
                var profile = await _controllerManager.ServerCommandController
                    .GetClientProfileAsync(false, cancellationToken);

                if (profile != null)
                {
                    var tempProfile = await ReadFromCacheAsync(userName, profile.Id, cancellationToken);

                    // A cached profile is reused only when its SettingsLastModified equals the
                    // server's. Otherwise the profile is fetched again with true and the cache is
                    // overwritten.
                    if (tempProfile != null && tempProfile.SettingsLastModified == profile.SettingsLastModified)
                    {
                        _clientProfile = tempProfile;
                    }
                    else
                    {
                        _clientProfile = await _controllerManager.ServerCommandController
                            .GetClientProfileAsync(true, cancellationToken);

                        WriteToCache(userName, _clientProfile);
                    }
                }
                else
                {
                    _clientProfile = null;
                }
            }
            else
            {
                _clientProfile = null;
            }
        }

        #endregion

        /// <summary>
        /// Resets IsDirty on every registered option that belongs to the given added-version
        /// generation, leaving options of other generations marked as they were.
        /// </summary>
        private void ClearDirtyFlags(OptionBase.OptionAddedVersions optionAddedVersion)
        {
            IEnumerable<OptionBase> options = _options.Values
                .Where(o => o.OptionAddedVersion == optionAddedVersion);
            foreach (var option in options)
            {
                option.IsDirty = false;
            }
        }
    }
} 
