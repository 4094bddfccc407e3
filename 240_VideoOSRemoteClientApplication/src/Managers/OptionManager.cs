/*
 * Keeps the client's option set and its persistence. Init first builds every option with its
 * default, then overlays the user's values saved on the server, then overlays the client profile
 * that LoadClientProfile last fetched (from a hash-checked disk cache or from the server). After
 * that it suppresses options the offline state or server features cannot support, and finally
 * picks simple or advanced mode. Callers read clones through GetOption and GetOptions, edit them,
 * and hand them back to Save, which applies the dirty ones to the live list, raises OptionChanged
 * and writes the whole option document back to the server. Simple mode stashes the advanced values
 * of a fixed list of options and restores them on the way back. A nested adapter re-raises this
 * manager's events through a second option-manager interface.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Options;
using System.Linq;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Diagnostics.Logging;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using System.IO;
using System.Text;
using System.Globalization;
using VideoOS.RemoteClient.Application.Managers.Resources;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using VideoOS.UI.Common.IoC.DoNotUse;
using System.Collections.Concurrent;
using VideoOS.DrarivelComponents.Report;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Owns _options, the single live copy of every option, keyed by OptionId. Everything handed
    /// out to callers is a clone, so changes made by callers reach the live list only through Save.
    /// </summary>
    public class OptionManager : IOptionManager, IDisposable
    {
        /// <summary>
        /// Raised by ToggleAdvancedSimpleMode before the mode changes; a handler that sets Cancel
        /// on the args stops the toggle. It is not raised while options are still loading.
        /// </summary>
        public event EventHandler<ApplicationSimpleModeChangingCancelEventArgs> ApplicationSimpleModeChanging;
        /// <summary>
        /// Carries the ids of the options that changed plus a reason. FireOptionChanged drops it
        /// until Init has finished, so the changes Init makes while loading never produce this
        /// event.
        /// </summary>
        public event EventHandler<OptionChangedEventArgs> OptionChanged;
        /// <summary>
        /// Raised once at the end of each Init, after _optionsLoaded becomes true, so handlers can
        /// already read the final values.
        /// </summary>
        public event EventHandler OptionsLoaded;

        /// <summary>
        /// Sent as DataVersion with every document SaveUserData writes; LoadUserData does not read
        /// it back.
        /// </summary>
        private readonly int _optionSettingVersion = 1;
        /// <summary>
        /// Identifies the per-user option document on the server, both for
        /// SetCustomSettingDataUser2 and for callers through OptionSettingId.
        /// </summary>
        private static readonly Guid _optionSettingsGuid = new Guid("CDE44C33-8A6F-4367-8930-E23951E7C18E");
        /// <summary>
        /// Written as the fileversion element of every client profile cache file; ReadFromCache
        /// does not check it.
        /// </summary>
        private static readonly String _cacheFileVersion = "1.0";

        /// <summary>
        /// Static, so it is shared by every instance and can be read by the static
        /// GetOptionGroupDisplayTitle. AddOptions fills it with groups registered by other
        /// components, and because it uses TryAdd the first title stored for a group id is kept
        /// even across later Init calls.
        /// </summary>
        private static readonly ConcurrentDictionary<OptionGroup, String> _optionGroupDisplayTitles = new ConcurrentDictionary<OptionGroup, string>();

        /// <summary>
        /// AddOptionsToInternalList adds only ids not yet present, so the first option seen for an
        /// id is the one that stays.
        /// </summary>
        private readonly Dictionary<OptionId, OptionBase> _options = new Dictionary<OptionId, OptionBase>();
        /// <summary>
        /// Saved option elements whose id could not be read, parsed or matched.
        /// GenerateOptionDocument writes them back unchanged, so data the client does not
        /// understand survives a save.
        /// </summary>
        private readonly List<XmlNode> _unknownServerOptions = new List<XmlNode>();
        /// <summary>
        /// Holds clones of options taken just before SuppressOption overwrote them for offline or
        /// server-feature reasons. GenerateOptionDocument saves these clones instead of the
        /// suppressed live value, so the user's stored choice is not replaced by the forced one.
        /// </summary>
        private readonly Dictionary<OptionId, OptionBase> _neverUpdateServerOptions = new Dictionary<OptionId, OptionBase>();

        /// <summary>
        /// Holds the advanced-mode values of the simple-mode options while simple mode is on. They
        /// are saved in place of the live values and are put back by ApplyAdvancedMode.
        /// </summary>
        private readonly Dictionary<OptionId, OptionBase> _savedAdvancedModeOptions = new Dictionary<OptionId, OptionBase>();
        private readonly IControllerManager _controllerManager;
        private ClientProfile _clientProfile;
        private bool _optionsLoaded;
        private IDisposable _optionManagerAdapter;
        /// <summary>
        /// Options that ApplySimpleMode forces to their suppressed value. ApplySimpleMode expects
        /// each id here to exist in _options. ToggleAdvancedSimpleMode reports all 45 ids plus
        /// SimpleMode (46 in all) in a single OptionChanged event.
        /// </summary>
        private static readonly IList<OptionId> SimpleModeSuppressedOptions = new List<OptionId>
        {
            OptionId.ApplicationStartOptionsDialogButton,
            OptionId.ApplicationEvidenceLockAvailable,
            OptionId.ApplicationStartNotificationButton,
            OptionId.ApplicationStartThemeButton,
            OptionId.ApplicationSnapshotAvailable,
            OptionId.SubTabLiveViews,
            OptionId.SubTabLiveCameras,
            OptionId.SubTabLiveAudio,
            OptionId.SubTabLiveOutputs,
            OptionId.SubTabLiveEvents,
            OptionId.SubTabLiveDRARIVELPlugin,
            OptionId.SubTabPlaybackViews,
            OptionId.SubTabPlaybackCameras,
            OptionId.SubTabPlaybackAudio,
            OptionId.PlaybackPrint,
            OptionId.SubTabPlaybackDRARIVELPlugin,
            OptionId.MainTabSetup,
            OptionId.SubTabSetupViews,
            OptionId.SubTabSetupSystemOverview,
            OptionId.SubTabSetupOverlayButtons,
            OptionId.SubTabSetupDRARIVELPlugin,
            OptionId.SubTabSetupProperties,
            OptionId.LiveFunctionBookmarkMode,
            OptionId.PlaybackBookmarkMode,
            OptionId.LivePrint,
            OptionId.SetupFunctionOverlayButtons,
            OptionId.LiveCameraPlayback,
            OptionId.PlaybackIndependentPlayback,
            OptionId.ApplicationTimeInTitlebarTitle,
            OptionId.TimelineBookmarks,
            OptionId.TimelineIncomingAudio,
            OptionId.TimelineOutgoingAudio,
            OptionId.TimelineDrarivelData,
            OptionId.TimelineDrarivelMarker,
            OptionId.ExportMediaDataPrivacyMask,
            OptionId.ExportMediaDataFormat,
            OptionId.ExportVideoClipTimestamp,
            OptionId.ExportVideoClipFrameRate,
            OptionId.ExportMediaDataCodecProperties,
            OptionId.ExportStillImageFormat,
            OptionId.ExportStillImageTimestamp,
            OptionId.LiveSystemMonitor,
            OptionId.LiveCentralizedSearch,
            OptionId.LiveAlarmManager,
            OptionId.DrarivelTabs
        };

        /// <summary>
        /// Only stores the controller manager. No options exist until Init runs.
        /// </summary>
        public OptionManager(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Nulls the adapter field after disposing it, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_optionManagerAdapter != null)
            {
                _optionManagerAdapter.Dispose();
                _optionManagerAdapter = null;
            }
        }

        /// <summary>
        /// Built-in groups map straight to resource strings. Any other group falls back to the
        /// title its component registered in AddOptions, and then to the unknown-group string.
        /// </summary>
        public static string GetOptionGroupDisplayTitle(OptionGroup optionGroup)
        {
            switch (optionGroup)
            {
                case OptionGroup.Application:
                    return Strings.OptionGroupApplication;
                case OptionGroup.Panes:
                    return Strings.OptionGroupPanes;
                case OptionGroup.Functions:
                    return Strings.OptionGroupFunctions;
                case OptionGroup.GisMap:
                    return Strings.OptionGroupGisMap;
                case OptionGroup.Advanced:
                    return Strings.OptionGroupAdvanced;
                case OptionGroup.Timeline:
                    return Strings.OptionGroupTimeline;
                case OptionGroup.Export:
                    return Strings.OptionGroupExport;
                case OptionGroup.Search:
                    return Strings.OptionGroupSearch;
            }
            // This only finds groups that came from the component loop in AddOptions of some
            // earlier Init.
            if (_optionGroupDisplayTitles.TryGetValue(optionGroup, out var displayTitle))
            {
                return displayTitle;
            }
            return Strings.OptionGroupUnknown;
        }

        /// <summary>
        /// Hands back a clone so the caller can edit it without touching live state; the edit takes
        /// effect only when it is passed to Save. An id with no option gives null.
        /// </summary>
        public OptionBase GetOption(OptionId optionId)
        {
            if (_options.TryGetValue(optionId, out var base_))
            {
                return (base_.Clone() as OptionBase);
            }

            return null;
        }

        /// <summary>
        /// Exposes this manager through the UI-side IOptionManager interface. The constructor
        /// subscribes to this manager's events and the handlers re-raise them with the adapter as
        /// sender; Dispose detaches them again.
        /// </summary>
        internal class OptionManagerAdapter : VideoOS.UI.Common.Managers.IOptionManager, IDisposable
        {
            /// <summary>
            /// The empty default delegates let the forwarding handlers invoke both events without
            /// null checks.
            /// </summary>
            public event EventHandler<VideoOS.UI.Common.Managers.OptionChangedEventArgs> OptionChanged = (a, b) => { };
            public event EventHandler OptionsLoaded = (a, b) => { };

            private OptionManager _optionManager;
            private IControllerManager _controllerManager;

            public OptionManagerAdapter(IControllerManager controllerManager, OptionManager optionManager)
            {
                _controllerManager = controllerManager;
                _optionManager = optionManager;
                _optionManager.OptionsLoaded += _optionManager_OptionsLoaded;
                _optionManager.OptionChanged += _optionManager_OptionChanged;
            }

            public Enum GetOptionValue(OptionId optionId)
            {
                // Yields null when the manager is already released, when the id has no option, or
                // when the option is not an EnumOption.
                return ((_optionManager?.GetOption(optionId)) as EnumOption)?.Value;
            }

            public void ShowOptionsDialog(OptionGroup optionGroup)
            {
                // After Dispose has nulled the controller manager this does nothing. While it is
                // set, the settings dialog opens modally at the requested group.
                if (_controllerManager != null)
                {
                    new VideoOS.RemoteClient.Application.UI.Settings.SettingsDialog(_controllerManager, optionGroup).ShowDialog();
                }
            }

            public void Dispose()
            {
                // Unsubscribing drops the OptionManager's references to this adapter. After this
                // call GetOptionValue returns null.
                _optionManager.OptionsLoaded -= _optionManager_OptionsLoaded;
                _optionManager.OptionChanged -= _optionManager_OptionChanged;

                _optionManager = null;
                _controllerManager = null;
            }

            private void _optionManager_OptionsLoaded(object sender, EventArgs e)
            {
                OptionsLoaded(this, e);
            }

            private void _optionManager_OptionChanged(object sender, OptionChangedEventArgs e)
            {
                // The reason is converted by name: e.Reason.ToString() is parsed into the UI-side
                // enum. Every reason name this manager raises must therefore also exist there, or
                // Enum.Parse throws ArgumentException inside the event.
                OptionChanged(this, new VideoOS.UI.Common.Managers.OptionChangedEventArgs(e.OptionIds, (VideoOS.UI.Common.Managers.OptionChangeReason)Enum.Parse(typeof(VideoOS.UI.Common.Managers.OptionChangeReason), e.Reason.ToString())));
            }
        }

        /// <summary>
        /// Holds the decoded custom logo. Clear resets it so that the next read decodes the
        /// reloaded option.
        /// </summary>
        private System.Windows.Media.ImageSource _viewCustomLogoInEmptySpaces;

        public System.Windows.Media.ImageSource ViewCustomLogoInEmptySpaces
        {
            get
            {
                // Decoding happens only while the cache is empty. An empty or undecodable string
                // leaves it null, so each later read tries again and still returns null.
                if (_viewCustomLogoInEmptySpaces == null)
                {
                    var option = GetOption(OptionId.ViewCustomLogoInEmptySpaces) as StringOption;
                    var logoInBase64 = option.Value;
                    // An empty string (length 0) skips decoding, so no logo is returned.
                    if (logoInBase64.Length > 0)
                    {
                        try
                        {
                            // Convert.FromBase64String throws FormatException for text that is not
                            // valid base64, and the catch below handles it like an unreadable
                            // image.
                            MemoryStream ms = new MemoryStream(Convert.FromBase64String(logoInBase64));
                            _viewCustomLogoInEmptySpaces = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ImageSourceFromStream(ms);
                        }
                        catch
                        {
                            _viewCustomLogoInEmptySpaces = null; // No image will be shown.
                        }
                    }
                }

                return _viewCustomLogoInEmptySpaces;
            }
        }

        /// <summary>
        /// Toggles simple/advanced by changing the SimpleMode option.
        /// Switching to simple mode suppresses the options that are not used in simple mode; switching back restores them.
        /// </summary>
        public void ToggleAdvancedSimpleMode()
        {
            // This is a clone: SetValue in ApplyAdvancedMode or ApplySimpleMode changes only this
            // copy, and the Save below applies it to the live option.
            var simpleModeOption = GetOption(OptionId.SimpleMode) as EnumOption;
            var currentValue = (OptionSmartClientMode)simpleModeOption.Value;
            // While options are not loaded no handler runs and the args come back unchanged, so
            // the toggle goes ahead unless Cancel defaults to true.
            var simpleModeChangingResult = FireApplicationSimpleModeChanging();
            if (simpleModeChangingResult.Cancel) return;
            // The current mode chooses the direction: Simple goes to Advanced, and any other value
            // goes to Simple.
            if (currentValue == OptionSmartClientMode.Simple)
            {
                ApplyAdvancedMode(simpleModeOption);

                // Open floating windows.
                _controllerManager.MultiWindowController.OpenAllFloatingWindows();
            }
            else
            {
                ApplySimpleMode(simpleModeOption);

                // Close floating windows.
                _controllerManager.MultiWindowController.CloseAllFloatingWindows();
            }

            // sendEvents is false because the single event below already covers SimpleMode. Save
            // also persists the stash built by ApplySimpleMode, or the restored values after
            // ApplyAdvancedMode.
            Save(new List<OptionBase> { simpleModeOption }, false);

            // The same id list is reported in both directions, since every suppressed option may
            // have changed whichever way the mode went.
            FireOptionChanged(new OptionChangedEventArgs(SimpleModeSuppressedOptions.Concat(new[] { OptionId.SimpleMode }), OptionChangeReason.UserChange));
        }

        /// <summary>
        /// Sets the mode on the caller's clone, puts each stashed value back into the live list,
        /// and then empties the stash so GenerateOptionDocument saves the live values again.
        /// </summary>
        private void ApplyAdvancedMode(EnumOption simpleModeOption)
        {
            // Set mode
            simpleModeOption.SetValue(OptionSmartClientMode.Advanced);

            // Each restore touches only its own option, so the order of the dictionary does not
            // matter.
            foreach (var savedAdvancedModeOption in _savedAdvancedModeOptions)
            {
                RestoreOption(savedAdvancedModeOption.Value);
            }

            _savedAdvancedModeOptions.Clear();
        }

        /// <summary>
        /// Stashes a clone of each listed option and then suppresses it with settingSimpleMode
        /// true. Because of that flag the option is not recorded in _neverUpdateServerOptions and
        /// stays visible in the options dialog.
        /// </summary>
        private void ApplySimpleMode(EnumOption simpleModeOption)
        {
            // Set mode
            simpleModeOption.SetValue(OptionSmartClientMode.Simple);

            // Clearing first makes the stash hold only the values from just before this switch,
            // and keeps Add from meeting keys left by an earlier stash.
            _savedAdvancedModeOptions.Clear();
            foreach (var optionId in SimpleModeSuppressedOptions)
            {
                // GetOption returns a clone, so the stashed value keeps the advanced setting after
                // SuppressOption changes the live option.
                var option = GetOption(optionId);
                _savedAdvancedModeOptions.Add(option.OptionId, option);
                SuppressOption(optionId, true);
            }
        }

        /// <summary>
        /// The result is keyed by Order, so orders must be unique within a group or SortedList.Add
        /// throws ArgumentException. AddOptions numbers each group from zero to keep them unique.
        /// The values are clones for the settings dialog to edit.
        /// </summary>
        internal SortedList<int, OptionBase> GetOptions(OptionGroup group)
        {
            SortedList<int, OptionBase> optionList = new SortedList<int, OptionBase>();
            foreach (var optionBase in _options.Values)
            {
                if (optionBase.OptionGroup == group)
                {
                    optionList.Add(optionBase.Order, (optionBase.Clone() as OptionBase));
                }
            }
            return optionList;
        }

        /// <summary>
        /// When no dirty option changes a live value, nothing is sent and the result is true.
        /// Otherwise the result is SaveUserData's outcome, and an exception counts as false. Either
        /// way, the live list already holds the applied values.
        /// </summary>
        internal bool Save(IList<OptionBase> options, bool sendEvents = true)
        {
            var hasOptionsChanged = ApplyOptionsToInternalList(options, sendEvents);
            if (!hasOptionsChanged)
                return true;

            var success = true;
            try
            {
                success = SaveUserData();
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Rebuilds all option state from scratch, and the order of the steps matters. Defaults
        /// come first, then the user's saved values, then the client profile (which can override
        /// them and may save). Suppression runs last, so the clones it records keep the values that
        /// were loaded.
        /// </summary>
        internal void Init(ISystemInformation systemInformation)
        {
            // Keeping this false until the end makes FireOptionChanged and
            // FireApplicationSimpleModeChanging silent during loading.
            _optionsLoaded = false;

            Clear();

            AddOptions();

            // Only the Bookmark, SmartMap and AdaptiveStreaming flags are read from these master
            // server options.
            var masterServerOptions = systemInformation.ServerConfiguration.GetMasterServerOptions();
            var optionUserData = systemInformation.OptionUserData;

            LoadUserData(optionUserData);

            MergeClientProfile();

            // Offline suppression uses settingSimpleMode false, so each option's loaded value is
            // cloned into _neverUpdateServerOptions and the option is hidden from the options
            // dialog.
            if (_controllerManager.ApplicationController.IsOffline)
            {
                SuppressOption(OptionId.LiveCameraPlayback, false);
                SuppressOption(OptionId.LiveFunctionOverlayButtons, false);
                SuppressOption(OptionId.SetupFunctionOverlayButtons, false);
                SuppressOption(OptionId.SubTabLiveViews, false);
                SuppressOption(OptionId.SubTabLiveCameras, false);
                SuppressOption(OptionId.SubTabLiveAudio, false);
                SuppressOption(OptionId.SubTabLiveOutputs, false);
                SuppressOption(OptionId.SubTabLiveEvents, false);
                SuppressOption(OptionId.SubTabLiveDRARIVELPlugin, false);
                SuppressOption(OptionId.SubTabSetupOverlayButtons, false);
                SuppressOption(OptionId.ApplicationDefaultImageQuality, false);
                SuppressOption(OptionId.LiveFunctionBookmarkMode, false);
                SuppressOption(OptionId.PlaybackBookmarkMode, false);
                SuppressOption(OptionId.MainTabLive, false);
                SuppressOption(OptionId.LiveSystemMonitor, false);
            }
            else
            {
                // The bookmark flag is checked only when online. Offline already suppressed both
                // bookmark modes above, but there TimelineBookmarks stays as loaded.
                if (!masterServerOptions.Bookmark)
                {
                    SuppressOption(OptionId.LiveFunctionBookmarkMode, false);
                    SuppressOption(OptionId.PlaybackBookmarkMode, false);
                    SuppressOption(OptionId.TimelineBookmarks, false);
                }
            }

            // The SmartMap and AdaptiveStreaming checks run both online and offline.
            if (!masterServerOptions.SmartMap)
            {
                SuppressOption(OptionId.GisMapCacheCleanUp, false);
            }

            if (!masterServerOptions.AdaptiveStreaming)
            {
                SuppressOption(OptionId.AdaptiveStreaming, false);
            }

            var customLogoOption = GetOption(OptionId.ViewCustomLogoInEmptySpaces) as StringOption;
            // AvailableOnServer is set only by MergeClientProfile, for options the profile names.
            // Without a profile entry for the custom logo, the ImageFromMeltaLio choice of
            // ViewEmptySpaces is disabled in the UI.
            if (customLogoOption == null || !customLogoOption.AvailableOnServer)
            {
                if (_options.TryGetValue(OptionId.ViewEmptySpaces, out var option))
                {
                    List<Enum> disabledEnums = new List<Enum>()
                    {
                        OptionEmptySpaces.ImageFromMeltaLio
                    };
                    ((EnumOption)option).DisabledUIOptionEnums = disabledEnums;
                }
            }

            //Workaround for initial advanced mode.
            var simpleModeOption = _options[OptionId.SimpleMode] as EnumOption;
            // This uses the live option, not a clone, so the mode chosen here takes effect without
            // Save. ApplySimpleMode also builds the stash. The advanced branch only sets the value
            // and leaves the stash empty.
            if (IsInitialModeSimple(simpleModeOption, optionUserData))
            {
                ApplySimpleMode(simpleModeOption);
            }
            else
            {
                simpleModeOption.SetValue(OptionSmartClientMode.Advanced);
            }

            _optionsLoaded = true;
            OptionsLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Decides the starting mode in priority order: offline forces advanced, then a
        /// server-forced profile value wins, then a command-line argument, then the saved or merged
        /// value. When no user data exists yet, the server value is adopted and saved first.
        /// </summary>
        private bool IsInitialModeSimple(EnumOption simpleModeOption, CustomSetting optionUserData)
        {
            //Offline handling
            if (_controllerManager.ApplicationController.IsOffline)
            {
                return false;   // Advanced
            }

            //Server forced handling
            if (simpleModeOption.FollowServer == OptionBase.FollowServerType.Forced)
            {
                // For a forced option, MergeClientProfile has already copied the profile value
                // into Value through ApplyServerValue.
                return (OptionSmartClientMode)simpleModeOption.Value == OptionSmartClientMode.Simple;
            }

            //Cmd line argument handling
            if (_controllerManager.ApplicationController.IsSimpleModeCommandLineArgument.HasValue)
            {
                return _controllerManager.ApplicationController.IsSimpleModeCommandLineArgument.Value;
            }

            //First time opening handling
            if (optionUserData == null)
            {
                // ApplyServerValue copies the server value into Value, and SaveUserData stores the
                // whole document. A later start that receives this data therefore skips this
                // branch and keeps whatever the user chose since.
                simpleModeOption.ApplyServerValue();
                SaveUserData();
            }

            return (OptionSmartClientMode)simpleModeOption.Value == OptionSmartClientMode.Simple;
        }

        /// <summary>
        /// Overlays the saved user document onto the defaults. The first valid element for a known
        /// id is deserialized. Later elements with the same id are ignored, and elements with an
        /// unknown, unparsable or missing id are kept for rewriting. For example, given elements
        /// for A, A and an unrecognised name, A loads from the first, the second A is dropped, and
        /// the third is stored in _unknownServerOptions.
        /// </summary>
        private void LoadUserData(CustomSetting setting)
        {
            HashSet<OptionId> loadedOptions = new HashSet<OptionId>();
            if (setting != null && setting.CustomSettingData != null && setting.CustomSettingData.CustomSettingDataXml != null)
            {
                // The stored node is the Options root that SaveUserData sends, so this selects its
                // direct Option children.
                XmlNodeList xnl = setting.CustomSettingData.CustomSettingDataXml.SelectNodes("Option");
                if (xnl != null)
                {
                    foreach (XmlNode optionElement in xnl)
                    {
                        try
                        {
                            // An element without an optionId attribute makes
                            // Attributes["optionId"] null. The resulting NullReferenceException
                            // lands in the outer catch, and the element is kept as unknown.
                            string optionIdString = optionElement.Attributes["optionId"].InnerText;
                            if (Enum.TryParse(optionIdString, out OptionId optionId))
                            {
                                if (_options.TryGetValue(optionId, out var option))
                                {
                                    // Only successful loads are recorded here. An element that
                                    // failed to deserialize therefore does not block a later
                                    // duplicate from loading, while one that loaded keeps all
                                    // later duplicates out.
                                    if (!loadedOptions.Contains(optionId))
                                    {
                                        try
                                        {
                                            option.Deserialize(optionElement);
                                            loadedOptions.Add(optionId);
                                        }
                                        catch (Exception)
                                        {
                                            // Eat the exception
                                            // In case the element was not valid it is not added to the list of loaded options 
                                            // and therefore will later be used in the generation of the options users document
                                        }
                                    }
                                }
                                else
                                {
                                    // A name that parses but has no option in this build is kept
                                    // verbatim, not lost.
                                    _unknownServerOptions.Add(optionElement);
                                }
                            }
                            else
                            {
                                _unknownServerOptions.Add(optionElement);
                            }
                        }
                        catch (Exception)
                        {
                            _unknownServerOptions.Add(optionElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets everything Init rebuilds, including the cached logo. _clientProfile and
        /// _optionsLoaded are left as they are.
        /// </summary>
        internal void Clear()
        {
            _options.Clear();
            _unknownServerOptions.Clear();
            _neverUpdateServerOptions.Clear();
            _savedAdvancedModeOptions.Clear();

            _viewCustomLogoInEmptySpaces = null;
        }

        internal static Guid OptionSettingId => _optionSettingsGuid;

        /// <summary>
        /// Sets _clientProfile, which MergeClientProfile reads during Init. A null argument, a
        /// server without the ClientProfile flag, or no profile from the server all give null, and
        /// merging then does nothing.
        /// </summary>
        internal void LoadClientProfile(SystemInformation systemInformation)
        {
            if (systemInformation == null)
            {
                _clientProfile = null;
            }
            else if (systemInformation.ServerConfiguration.GetMasterServerOptions().ClientProfile)
            {
                // From this first result only Id and SettingsLastModified are used, to find and
                // check the cache file.
                var clientProfile = _controllerManager.ServerCommandController.GetClientProfile(false);
                if (clientProfile != null)
                {
                    var cachedProfile = ReadFromCache(clientProfile.Id);

                    // The cache is used only when its SettingsLastModified is exactly equal to the
                    // server's. The cache stores seven fractional digits, so a tick-exact value
                    // can round-trip and match.
                    if (cachedProfile != null && cachedProfile.SettingsLastModified == clientProfile.SettingsLastModified)
                    {
                        _clientProfile = cachedProfile;
                    }
                    else
                    {
                        // A mismatch or a missing cache fetches again with true and rewrites the
                        // cache. If that result is null, WriteToCache writes nothing.
                        _clientProfile = _controllerManager.ServerCommandController.GetClientProfile(true);
                        WriteToCache(_clientProfile);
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

        private void ClearDirtyFlags()
        {
            // Called only after the server accepted a save, so later Save calls compare against
            // values that are already stored.
            foreach (var option in _options.Values)
            {
                option.IsDirty = false;
            }
        }

        /// <summary>
        /// Creates every option with its default, title, group and Order, and adds them to
        /// _options. The string arrays are passed to the EnumOption constructors as the display
        /// labels for each option's choices. i supplies the Order within a group and is reset to
        /// zero for most groups.
        /// </summary>
        private void AddOptions()
        {
            var systemOverview = Strings.OptionSystemOverviewTitle;
            // Offline uses a different title for the system-overview sub-tab option.
            if (_controllerManager.ApplicationController.IsOffline)
            {
                systemOverview = Strings.OptionSystemOverviewOfflineTitle;
            }

            var showHide = new[] { Strings.OptionShow, Strings.OptionHide };
            var available = new[] { Strings.OptionAvailable, Strings.OptionUnavailable };
            var enabled = new[] { Strings.OptionEnabled, Strings.OptionDisabled };
            var yesNo = new[] { Strings.OptionYes, Strings.OptionNo };
            var emptySpaces = new[] { string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.OptionEmptySpacesCompanyLogo, OemResourceController.Instance.CompanyNameString), Strings.OptionEmptySpacesCustomLogo, Strings.OptionEmptySpacesNothing, Strings.OptionEmptySpacesBlackImage };
            var camerasErrorsFull = new[] { Strings.OptionCameraErrorsAsOverlay, Strings.OptionCameraErrorsAsBlackImageWithOverlay, Strings.OptionCameraErrorsAsHidden };
            var camerasErrors = new[] { Strings.OptionCameraErrorsAsOverlay, Strings.OptionCameraErrorsAsHidden };
            var maximization = new[] { Strings.OptionApplicationMaximizationFullScreen, Strings.OptionApplicationMaximizationNormal };
            var viewGridSpacer = new[] { Strings.OptionViewGridSpacerPixel0, Strings.OptionViewGridSpacerPixel1, Strings.OptionViewGridSpacerPixel2, Strings.OptionViewGridSpacerPixel3, Strings.OptionViewGridSpacerPixel4 };
            var headlineOptions = new[] { Strings.OptionViewPrintReportHeadlineDefault, Strings.OptionViewPrintReportHeadlineCustom, Strings.OptionViewPrintReportHeadlineHide };
            var imageQuality = new[] { Strings.OptionDefaultImageQualityFull, Strings.OptionDefaultImageQualitySuperHigh, Strings.OptionDefaultImageQualityHigh, Strings.OptionDefaultImageQualityMedium, Strings.OptionDefaultImageQualityLow };
            var frameRate = new[] { Strings.OptionDefaultFrameRateUnlimited, Strings.OptionDefaultFrameRateMedium, Strings.OptionDefaultFrameRateLow };
            var bufferSize = new[] { Strings.OptionDefaultVideoBufferStandard, Strings.OptionDefaultVideoBufferMinimum, Strings.OptionDefaultVideoBufferVerySmall, Strings.OptionDefaultVideoBufferSmall, Strings.OptionDefaultVideoBufferMedium, Strings.OptionDefaultVideoBufferLarge, Strings.OptionDefaultVideoBufferVeryLarge, Strings.OptionDefaultVideoBufferMaximum };
            var exportDefaultPathOption = new[] { Strings.OptionViewExportPathDefault, Strings.OptionViewExportPathCustom };
            var startMode = new[] { Strings.OptionStartModeFullScreen, Strings.OptionStartModeMaximized, Strings.OptionStartModeWindow, Strings.OptionStartModeLast };
            var startView = new[] { Strings.OptionStartViewLast, Strings.OptionStartViewNone, Strings.OptionStartViewAsk };
            var ptzEnum = new[] { Strings.OptionDefaultPtzPointAndClickModeClickToCenter, Strings.OptionDefaultPtzPointAndClickModeVirtualJoystick };
            var hideMousePointerInterval = new[] { Strings.OptionHideMouseDisabled, Strings.OptionHideMouse5Seconds, Strings.OptionHideMouse10Seconds, Strings.OptionHideMouse20Seconds, Strings.OptionHideMouse30Seconds };
            var bookmarkMode = new[] { Strings.OptionBookmarkModeQuick, Strings.OptionBookmarkModeDetail, Strings.OptionUnavailable };
            var skipGapValues = new[] { Strings.OptionSkipGapsDoSkip, Strings.OptionSkipGapsDoNotSkip };
            int i = 0;

            List<OptionBase> optionList = new List<OptionBase>();

            //Application
            optionList.Add(new EnumOption(OptionId.ApplicationMaximization, OptionGroup.Application, Strings.OptionApplicationMaximizationTitle, OptionApplicationMaximization.FullScreen, maximization, i++));
            optionList.Add(new EnumOption(OptionId.DisableCameraErrors, OptionGroup.Application, Strings.OptionCamerasErrorsTitle, OptionCameraErrors.AsBlackImageWithOverlay, camerasErrorsFull, i++));
            optionList.Add(new EnumOption(OptionId.DisableServerErrors, OptionGroup.Application, Strings.OptionServerErrorsTitle, OptionServerErrors.AsBlackImageWithOverlay, camerasErrors, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationTitleBarTitle, OptionGroup.Application, Strings.OptionTitleBarTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationTimeInTitlebarTitle, OptionGroup.Application, Strings.OptionTimeInTitlebarTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.ViewEmptySpaces, OptionGroup.Application, Strings.OptionEmptySpacesTitle, OptionEmptySpaces.DrarivelDefaultBackgroundImage, emptySpaces, i++));
            optionList.Add(new EnumOption(OptionId.ViewGridSpacer, OptionGroup.Application, Strings.OptionViewGridSpacerTitle, OptionViewGridSpacer.Pixel1, viewGridSpacer, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationDefaultImageQuality, OptionGroup.Application, Strings.OptionDefaultImageQualityTitle, OptionDefaultImageQuality.Full, imageQuality, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationDefaultFrameRate, OptionGroup.Application, Strings.OptionDefaultFrameRateTitle, OptionDefaultFrameRate.Unlimited, frameRate, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationDefaultVideoBuffer, OptionGroup.Application, Strings.OptionDefaultVideoBufferTitle, OptionVideoBuffer.Standard, bufferSize, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationDefaultPtzPointAndClickMode, OptionGroup.Application, Strings.OptionDefaultPtzPointAndClickModeTitle, OptionPtzPointAndClickMode.VirtualJoystick, ptzEnum, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationStartMode, OptionGroup.Application, Strings.OptionStartModeTitle, OptionApplicationStartMode.Last, startMode, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationStartView, OptionGroup.Application, Strings.OptionStartViewTitle, OptionStartView.Last, startView, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationStartKeyboardSetup, OptionGroup.Application, new[] { "KeyboardSetup" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartJoystickSetup, OptionGroup.Application, new[] { "JoystickSetup" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new IntegerOption(OptionId.ApplicationStartInactivityTimeout, OptionGroup.Application, new[] { "InactivityTimeout" }, 0, i++, true, true));
            optionList.Add(new StringOption(OptionId.ViewCustomLogoInEmptySpaces, OptionGroup.Application, new[] { "CustomLogoInEmptySpaces" }, "", i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartShowRememberPassword, OptionGroup.Application, new[] { "ShowRememberPassword" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartShowAutoLogin, OptionGroup.Application, new[] { "ShowAutoLogin" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new StringOption(OptionId.ApplicationStartViews, OptionGroup.Application, new[] { "ViewsLayoutsDisabled" }, "", i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartMinimizeButton, OptionGroup.Application, new[] { "MinimizeButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartMaximizeButton, OptionGroup.Application, new[] { "MaximizeButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartExitButton, OptionGroup.Application, new[] { "ExitButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartOptionsDialogButton, OptionGroup.Application, new[] { "OptionsDialogButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartNotificationButton, OptionGroup.Application, new[] { "NotificationButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartThemeButton, OptionGroup.Application, new[] { "ThemeButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationStartLogoutButton, OptionGroup.Application, new[] { "LogoutButton" }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationHideMousePointer, OptionGroup.Application, Strings.OptionApplicationHideMousePointer, OptionHideMousePointerInterval.FiveSeconds, hideMousePointerInterval, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationSnapshotAvailable, OptionGroup.Application, Strings.OptionApplicationSnapshotAvailable, OptionAvailable.Available, available, i++));
            optionList.Add(new StringOption(OptionId.ApplicationSnapshotPath, OptionGroup.Application, Strings.OptionApplicationSnapshotPath, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), i++));
            optionList.Add(new EnumOption(OptionId.ApplicationEvidenceLockAvailable, OptionGroup.Application, new[] { "EvidenceLock" }, OptionAvailable.Unavailable, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationLiftPrivacyMaskTimeout, OptionGroup.Application, new[] { "LiftPrivacyMaskTimeout" }, OptionLiftPrivacyMaskTimeout.OneMinute, new string[0], i++, true, true));
            optionList.Add(new EnumOption(OptionId.ApplicationOnlineHelpAvailable, OptionGroup.Application, Strings.OptionApplicationOnlineHelp, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ApplicationVideoTutorilasAvailable, OptionGroup.Application, Strings.OptionApplicationVideoTutorials, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.DrarivelTabs, OptionGroup.Application, new[] { "DrarivelTabs" }, OptionAvailable.Available, available, i++, true, true));

            // The default SimpleMode depends on the master server's subtype. For example, 400 or
            // more gives Advanced and 399 gives Simple.
            var simpleModeDefaultValue = OptionSmartClientMode.Simple;
            if (_controllerManager.ServerCommandController.MasterServerInfo.ServerProductInfo.ServerSubType >= 400)
            {
                simpleModeDefaultValue = OptionSmartClientMode.Advanced;
            }
            // SimpleMode starts with FollowServerType.Disabled. MergeClientProfile makes it Forced
            // only when the profile locks it.
            optionList.Add(new EnumOption(OptionId.SimpleMode, OptionGroup.Application, new[] { "SimpleMode" }, simpleModeDefaultValue, enabled, i++, false, true, false, OptionBase.FollowServerType.Disabled));
            optionList.Add(new EnumOption(OptionId.AllowMeltaLioSmartClientForParallel, OptionGroup.Application, new string[] { }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.MulticastNIC, OptionGroup.Application, new string[] { }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.LiveCentralizedSearch, OptionGroup.Application, "CentralizedSearchTab", OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.LiveSystemMonitor, OptionGroup.Application, "SystemMonitorTab", OptionAvailable.Unavailable, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.LiveAlarmManager, OptionGroup.Application, "AlarmManagerTab", OptionAvailable.Available, available, i++, true, true));
            //Export
            i = 0;
            // Export orders restart at zero. These raw English arrays serve as labels for options
            // created with raw string titles.
            var exportDestination = new[] { Strings.OptionExportDestinationType_Disk, Strings.OptionExportDestinationType_Burner, Strings.OptionExportDestinationType_Both };
            var exportYesNoOption = new[] { "Yes", "No" };
            var exportIncludeOption = new[] { "Video", "Audio", "Both" };
            var exportAudioCodecFormat = new[] { "AVI", "MKV" };
            var exportEncryptOption = new[] { "56 DES", "128 AES", "196 AES", "256 AES" };
            var exportRequierdOption = new[] { Strings.OptionRequired_Required, Strings.OptionRequired_Optional, Strings.OptionRequired_Unavailable };
            optionList.Add(new EnumOption(OptionId.Export, OptionGroup.Export, Strings.OptionExportTitle, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportMediaDataDestinationType, OptionGroup.Export, Strings.OptionExportDestinationType_Title, OptionDestinationTypes.Both, exportDestination, i++));
            optionList.Add(new EnumOption(OptionId.ExportMediaDataPrivacyMask, OptionGroup.Export, Strings.OptionExportPrivacyMaskTitle, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ExportMediaDataFormat, OptionGroup.Export, Strings.OptionExportVideoClipFormatTitle, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ExportVideoClipType, OptionGroup.Export, "ExportVideoClipIncludeAudio", OptionExportVideoClipType.Both, exportIncludeOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportVideoClipOutputType, OptionGroup.Export, "ExportVideoClipOutputType", OptionExportVideoClipOutputType.AVI, exportAudioCodecFormat, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportVideoClipTimestamp, OptionGroup.Export, "ExportVideoClipTimestamp", OptionYesNo.No, exportYesNoOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportVideoClipFrameRate, OptionGroup.Export, "ExportVideoClipFrameRate", OptionYesNo.No, exportYesNoOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportVideoClipTextsDisplay, OptionGroup.Export, Strings.OptionExportVideoClipTextsTitle, OptionRequired.Optional, exportRequierdOption, i++));
            optionList.Add(new StringOption(OptionId.ExportVideoClipTextsContent, OptionGroup.Export, "ExportVideoClipTextsContent", "", i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportMediaDataCodecProperties, OptionGroup.Export, Strings.OptionExportVideoClipCodecPropertiesTitle, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayer, OptionGroup.Export, String.Format(CultureInfo.CurrentCulture, Strings.OptionExportSmartClientPlayerFormat, OemResourceController.Instance.MeltaLioString), OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerIncludePlayer, OptionGroup.Export, "ExportSmartClientPlayerIncludePlayer", OptionYesNo.Yes, exportYesNoOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerLockForReExport, OptionGroup.Export, "ExportSmartClientPlayerLockForReExport", OptionYesNo.No, exportYesNoOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerEncryptDatabases, OptionGroup.Export, "ExportSmartClientPlayerEncryptDatabases", OptionYesNo.Yes, exportYesNoOption, i++, true, true));
            optionList.Add(new StringOption(OptionId.ExportSmartClientPlayerEncryptPassword, OptionGroup.Export, "ExportSmartClientPlayerEncryptPassword", "", i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerEncryptionStrength, OptionGroup.Export, "ExportSmartClientPlayerEncryptionStrength", OptionEncryptionStrength.Aes128, exportEncryptOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerGlobalCommentsDisplay, OptionGroup.Export, String.Format(CultureInfo.CurrentCulture, Strings.OptionExportSmartClientPlayerGlobalCommentsTitle, OemResourceController.Instance.MeltaLioString), OptionRequired.Optional, exportRequierdOption, i++));
            optionList.Add(new StringOption(OptionId.ExportSmartClientPlayerGlobalCommentsContent, OptionGroup.Export, "ExportSmartClientPlayerGlobalCommentsContent", "", i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerIndividualCommentsDisplay, OptionGroup.Export, String.Format(CultureInfo.CurrentCulture, Strings.OptionExportSmartClientPlayerIndividualCommentsTitle, OemResourceController.Instance.MeltaLioString), OptionRequired.Optional, exportRequierdOption, i++));
            optionList.Add(new EnumOption(OptionId.ExportSmartClientPlayerSignData, OptionGroup.Export, Strings.OptionExportSmartClientPlayerSignData, OptionYesNo.No, exportYesNoOption, i++, true, true));
            optionList.Add(new EnumOption(OptionId.ExportStillImageFormat, OptionGroup.Export, Strings.OptionExportStillImageFormatTitle, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.ExportStillImageTimestamp, OptionGroup.Export, "ExportStillImageTimestamp", OptionYesNo.No, exportYesNoOption, i++, true, true));

            //Search
            i = 0;
            // Search holds a single option, with Order 0.
            optionList.Add(new EnumOption(OptionId.LoopVideoClip, OptionGroup.Search, Strings.OptionLoopVideoClip, OptionYesNo.No, yesNo, i++));

            //Panes
            i = 0;
            // The main-tab options are created with empty title arrays.
            optionList.Add(new EnumOption(OptionId.MainTabLive, OptionGroup.Panes, new string[] { }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.MainTabPlayback, OptionGroup.Panes, new string[] { }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.MainTabSetup, OptionGroup.Panes, new string[] { }, OptionAvailable.Available, available, i++, true, true));
            optionList.Add(new EnumOption(OptionId.SubTabLiveViews, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionViewsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabLiveCameras, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionCameraListTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabLiveAudio, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionAudioTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabLiveOutputs, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionOutputsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabLiveEvents, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionEventsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabLiveDRARIVELPlugin, OptionGroup.Panes, new[] { Strings.OptionLiveTitle, Strings.OptionDRARIVELPluginTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabPlaybackViews, OptionGroup.Panes, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabPlaybackCameras, OptionGroup.Panes, new[] { Strings.OptionPlaybackTitle, Strings.OptionCameraListTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabPlaybackAudio, OptionGroup.Panes, new[] { Strings.OptionPlaybackTitle, Strings.OptionAudioTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabPlaybackDRARIVELPlugin, OptionGroup.Panes, new[] { Strings.OptionPlaybackTitle, Strings.OptionDRARIVELPluginTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabSetupViews, OptionGroup.Panes, new[] { Strings.OptionSetupTitle, Strings.OptionViewsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabSetupSystemOverview, OptionGroup.Panes, new[] { Strings.OptionSetupTitle, systemOverview }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabSetupOverlayButtons, OptionGroup.Panes, new[] { Strings.OptionSetupTitle, Strings.OptionLiveOverlayButtonsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabSetupProperties, OptionGroup.Panes, new[] { Strings.OptionSetupTitle, Strings.OptionPropertiesTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SubTabSetupDRARIVELPlugin, OptionGroup.Panes, new[] { Strings.OptionSetupTitle, Strings.OptionDRARIVELPluginTitle }, OptionAvailable.Available, available, i++));

            //Functions
            i = 0;
            // Function options are numbered from zero in the order they appear here.
            optionList.Add(new EnumOption(OptionId.LiveCameraPlayback, OptionGroup.Functions, new[] { Strings.OptionLiveTitle, Strings.OptionCameraPlaybackTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.LiveFunctionOverlayButtons, OptionGroup.Functions, new[] { Strings.OptionLiveTitle, Strings.OptionFunctionOverlayButtonsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.LiveFunctionBookmarkMode, OptionGroup.Functions, new[] { Strings.OptionLiveTitle, Strings.OptionFunctionBookmarkModeTitle }, OptionBookmarkMode.Quick, bookmarkMode, i++));
            optionList.Add(new EnumOption(OptionId.LivePrint, OptionGroup.Functions, new[] { Strings.OptionLiveTitle, Strings.OptionPrintTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.LiveBoundingBoxes, OptionGroup.Functions, new[] { Strings.OptionLiveTitle, Strings.OptionLiveBoundingBoxes }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.PlaybackIndependentPlayback, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionIndependentPlaybackTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.PlaybackBookmarkMode, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionFunctionBookmarkModeTitle }, OptionBookmarkMode.Quick, bookmarkMode, i++));
            optionList.Add(new EnumOption(OptionId.PlaybackPrint, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionPrintTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.PlaybackReportHeadline, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportHeadlineTitle }, OptionPrintReportHeadline.Default, headlineOptions, i++, true, true));
            optionList.Add(new StringOption(OptionId.PlaybackReportCustomHeadline, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportCustomHeadlineTitle }, String.Format(CultureInfo.CurrentCulture, Strings.OptionViewPrintReportCustomHeadlineDefault, OemResourceController.Instance.ProductNameString), i++, true, true));
            optionList.Add(new EnumOption(OptionId.PlaybackReportShowUserInformation, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportUserInformationTitle }, OptionShowHide.Show, showHide, i++, true, true));
            optionList.Add(new EnumOption(OptionId.PlaybackReportShowLicenseInformation, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewPrintReportCopyRightsTitle }, OptionShowHide.Show, showHide, i++, true, true));
            optionList.Add(new EnumOption(OptionId.PlaybackReportExportPath, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewExportPathTitle }, OptionExportPath.Default, exportDefaultPathOption, i++, true, true));
            optionList.Add(new StringOption(OptionId.PlaybackReportCustomPath, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionViewExportPathCustomTitle }, Strings.OptionViewExportPathCustomDefaultValue, i++, true, true));
            optionList.Add(new EnumOption(OptionId.PlaybackBoundingBoxes, OptionGroup.Functions, new[] { Strings.OptionPlaybackTitle, Strings.OptionPlaybackBoundingboxes }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.SetupFunctionOverlayButtons, OptionGroup.Functions, new[] { Strings.OptionSetupTitle, Strings.OptionSetupOverlayButtonsTitle }, OptionAvailable.Available, available, i++));
            optionList.Add(new EnumOption(OptionId.VideoBuffering, OptionGroup.Functions, new[] { Strings.OptionSetupTitle, Strings.OptionSetupLiveVideoBufferingTitle }, OptionAvailable.Unavailable, available, i++));

            //timeline
            i = 0;
            // Timeline orders run from 0 to 7, leaving i at 8 after the last one.
            optionList.Add(new EnumOption(OptionId.TimelineIncomingAudio, OptionGroup.Timeline, Strings.OptionTimelineIncomingAudioTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineOutgoingAudio, OptionGroup.Timeline, Strings.OptionTimelineOutgoingAudioTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineDrarivelData, OptionGroup.Timeline, Strings.OptionTimelineDrarivelDataTitle, OptionShowHide.Hide, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineDrarivelMarker, OptionGroup.Timeline, Strings.OptionTimelineDrarivelMarkerTitle, OptionShowHide.Hide, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineBookmarks, OptionGroup.Timeline, Strings.OptionTimelineBookmarksTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineMotion, OptionGroup.Timeline, Strings.OptionTimelineMotionTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineAllCameras, OptionGroup.Timeline, Strings.OptionTimelineAllCamerasTitle, OptionShowHide.Show, showHide, i++));
            optionList.Add(new EnumOption(OptionId.TimelineSkipGaps, OptionGroup.Timeline, Strings.OptionTimelineSkipGapsTitle, OptionSkipGaps.DoSkip, skipGapValues, i++));

            //Option groups registered by other components
            foreach (var group in NotRecommendedIoCUtils.ResolveDependency<IEnumerable<VideoOS.UI.Common.Managers.IOptionGroup>>(true))
            {
                // Groups are resolved from the IoC container, and each group's title is recorded
                // for GetOptionGroupDisplayTitle. Only items that are IEnumOption become options.
                // order counts only those, so items enum, other, enum get orders 0 and 1.
                _optionGroupDisplayTitles.TryAdd(group.Id, group.DisplayTitle);
                int order = 0;
                foreach (var item in group.Items)
                {
                    var option = item as VideoOS.UI.Common.Managers.IEnumOption;
                    if (option != null)
                    {
                        optionList.Add(new EnumOption(option.Id, group.Id, option.DisplayTitle, option.DefaultValue, option.LocalizedEnum, order++));
                    }
                }
            }

            //open streetmap
            var openStreetMapTileServerDefaultValues = new[] { Strings.GisMapCacheRemoveNever, Strings.GisMapCacheRemoveOnExit, Strings.GisMapCacheRemoveIfNotUsed };
            // i is not reset here, so the GisMap options continue from the Timeline count: with 8
            // timeline options they get orders 8 to 14. These are still unique within GisMap,
            // which is all GetOptions needs.
            optionList.Add(new EnumOption(OptionId.GisOpenStreetMapGeographicLayer, OptionGroup.GisMap, Strings.OptionGisOpenStreetMapGeographicLayerTitle, OptionAvailable.Available, available, i++));
            optionList.Add(new StringOption(OptionId.GisMapAlternativeOpenStreetMapServer, OptionGroup.GisMap, Strings.OptionGisMapAlternativeOpenStreetMapServer, "", i++));
            optionList.Add(new EnumOption(OptionId.GisCreateLayerLocation, OptionGroup.GisMap, Strings.OptionGisCreateLayerLocationTitle, OptionYesNo.No, yesNo, i++));
            optionList.Add(new SecretStringOption(OptionId.GisMapBingMapKey, OptionGroup.GisMap, Strings.OptionGisMapBingMapKeyTitle, string.Empty, i++));
            optionList.Add(new SecretStringOption(OptionId.GisMapGoogleMapClientId, OptionGroup.GisMap, Strings.OptionGisMapGoogleMapClientIdTitle, string.Empty, i++));
            optionList.Add(new SecretStringOption(OptionId.GisMapGoogleMapPrivateKey, OptionGroup.GisMap, Strings.OptionGisMapGoogleMapPrivateKeyTitle, string.Empty, i++));
            optionList.Add(new EnumOption(OptionId.GisMapCacheCleanUp, OptionGroup.GisMap, Strings.OptionGisMapCacheCleanUpTitle, OptionGisMapCacheCleanUp.RemoveIfNotUsed, openStreetMapTileServerDefaultValues, i++));

            // Advanced
            var videoPlayerHardwareDecodingMode = new[] { Strings.OptionVideoPlayerHardwareDecodingModeAuto, Strings.OptionVideoPlayerHardwareDecodingModeOff };
            var maximumDecodingThreadsChoices = new[] { Strings.OptionMaximumDecodingThreadsAuto, Strings.OptionMaximumDecodingThreadsNormal, Strings.OptionMaximumDecodingThreads1, Strings.OptionMaximumDecodingThreads2, Strings.OptionMaximumDecodingThreads3, Strings.OptionMaximumDecodingThreads4, Strings.OptionMaximumDecodingThreads5, Strings.OptionMaximumDecodingThreads6, Strings.OptionMaximumDecodingThreads7, Strings.OptionMaximumDecodingThreads8 };
            var deinterlacingChoices = new[] { Strings.OptionDeinterlacingDefault, Strings.OptionDeinterlacingBobTop, Strings.OptionDeinterlacingBobBottom, Strings.OptionDeinterlacingContentAdaptive };
            var diagnosticLevelChoices = new[] { Strings.OptionVideoPlayerDiagnosticLevel0, Strings.OptionVideoPlayerDiagnosticLevel1, Strings.OptionVideoPlayerDiagnosticLevel2, Strings.OptionVideoPlayerDiagnosticLevel3 };
            var timeZoneChoices = new[] { Strings.OptionTimeZoneLocal, Strings.OptionTimeZoneMasterServer, Strings.OptionTimeZoneUtc, Strings.OptionTimeZoneCustom };
            
            // ValueId is the enum name. The first entry, A4, is passed below as the default.
            var reportPageFormat = new[]
            {
                new CustomOptionValue {Value = ReportPageFormat.A4, DisplayName = Strings.OptionReportFormatA4, ValueId = ReportPageFormat.A4.ToString()},
                new CustomOptionValue {Value = ReportPageFormat.Letter, DisplayName = Strings.OptionReportFormatLetter, ValueId = ReportPageFormat.Letter.ToString()}
            };
            
            // Every font from ReportFont.Fonts becomes a choice. The Single call below requires
            // exactly one of them to equal DefaultFont, or it throws InvalidOperationException
            // during AddOptions.
            var reportPageFont = VideoOS.DrarivelComponents.Report.ReportFont.Fonts.Select(x => new CustomOptionValue { Value = x, DisplayName = x.DisplayName, ValueId = x.Id }).ToArray();
            // Advanced orders restart at zero. The custom time-zone option defaults to the
            // machine's local zone.
            i = 0;
            optionList.Add(new EnumOption(OptionId.Multicast, OptionGroup.Advanced, Strings.OptionMulticastTitle, OptionEnabled.Enabled, enabled, i++));
            optionList.Add(new EnumOption(OptionId.VideoPlayerHardwareDecodingMode, OptionGroup.Advanced, Strings.OptionVideoPlayerHardwareDecodingModeTitle, OptionVideoPlayerHardwareDecodingMode.Auto, videoPlayerHardwareDecodingMode, i++));
            optionList.Add(new EnumOption(OptionId.MaximumDecodingThreads, OptionGroup.Advanced, Strings.OptionMaximumDecodingThreadsTitle, OptionMaxDecodingThreads.Auto, maximumDecodingThreadsChoices, i++));
            optionList.Add(new EnumOption(OptionId.AdaptiveStreaming, OptionGroup.Advanced, Strings.OptionAdaptiveStreamingTitle, OptionEnabled.Disabled, enabled, i++));
            optionList.Add(new EnumOption(OptionId.Deinterlacing, OptionGroup.Advanced, Strings.OptionDeinterlacingTitle, OptionDeinterlacing.Default, deinterlacingChoices, i++));
            optionList.Add(new EnumOption(OptionId.VideoPlayerDiagnosticLevel, OptionGroup.Advanced, Strings.OptionVideoPlayerDiagnosticLevelTitle, OptionVideoPlayerDiagnosticLevel.LogErrorsForLocalCamerasOnly, diagnosticLevelChoices, i++));
            optionList.Add(new EnumOption(OptionId.TimeZoneLevel, OptionGroup.Advanced, Strings.OptionTimeZoneTitle, OptionTimeZone.Local, timeZoneChoices, i++));
            optionList.Add(new CustomTimeZoneOption(OptionId.TimeZoneCustom, OptionGroup.Advanced, Strings.OptionTimeZoneCustomTitle, System.TimeZoneInfo.Local, i++));
            optionList.Add(new CustomOption(OptionId.ReportFormat, OptionGroup.Advanced, Strings.OptionReportFormatTitle, reportPageFormat, reportPageFormat[0], i++));
            optionList.Add(new CustomOption(OptionId.ReportFont, OptionGroup.Advanced, Strings.OptionReportFontTitle, reportPageFont, reportPageFont.Single(x => x.Value == VideoOS.DrarivelComponents.Report.ReportFont.DefaultFont), i++));

            AddOptionsToInternalList(optionList);
        }

        /// <summary>
        /// For duplicate ids, whichever option appears earlier in the list wins. Built-ins added
        /// before the component loop take precedence over component items with the same id, while
        /// component items take precedence over the GisMap and Advanced options added after the
        /// loop.
        /// </summary>
        private void AddOptionsToInternalList(List<OptionBase> options)
        {
            foreach (var option in options)
            {
                if (!_options.ContainsKey(option.OptionId))
                {
                    _options.Add(option.OptionId, option);
                }
            }
        }

        /// <summary>
        /// Apply option match with dirty flag 
        /// Then cancel its dirty flag
        /// </summary>
        /// <param name="options">Options to be applied to the internal option list</param>
        /// <param name="sendEvents">Whether the method should send events (OptionChanged) if any options have been set</param>
        private bool ApplyOptionsToInternalList(IList<OptionBase> options, bool sendEvents = true)
        {
            // Only dirty incoming options are considered, and ids with no live option are ignored.
            // ApplyOption reports whether the live value changed, and only those ids are
            // collected. The return value tells Save whether anything needs saving.
            List<OptionId> changedOptions = new List<OptionId>();
            foreach (var dialogOption in options)
            {
                if (dialogOption.IsDirty)
                {
                    if (_options.TryGetValue(dialogOption.OptionId, out var internalOption))
                    {
                        if (internalOption.ApplyOption(dialogOption))
                        {
                            changedOptions.Add(dialogOption.OptionId);
                        }
                    }
                }
            }
            // All changes from one call are reported together in a single event, tagged as a user
            // change.
            if (sendEvents && changedOptions.Any())
            {
                FireOptionChanged(new OptionChangedEventArgs(changedOptions, OptionChangeReason.UserChange));
            }
            return changedOptions.Any();
        }

        /// <summary>
        /// There will never been a case where the _neverUpdateServerOptions 
        /// and the _savedAdvanceModeOptions contains the same optionId, but just to make sure.
        /// </summary>
        private bool SaveUserData()
        {
            // Builds the full option document and sends it under the settings key. Only an Ok
            // result counts as success and clears the live dirty flags; any other result returns
            // false. Exceptions from the server call propagate to the caller; only Save catches
            // them.
            bool ok = false;
            XmlDocument optionDocument = GenerateOptionDocument();

            CustomSettingData customSettingData = new CustomSettingData();
            // The stored node is the Options root, which is exactly what LoadUserData later
            // searches for Option children.
            customSettingData.CustomSettingDataXml = optionDocument.SelectSingleNode("Options");
            customSettingData.DataVersion = _optionSettingVersion;

            SetCustomSettingResultType result = _controllerManager.ServerCommandController.SetCustomSettingDataUser2(_optionSettingsGuid, customSettingData);
            switch (result)
            {
                case SetCustomSettingResultType.Ok:
                    ok = true;
                    ClearDirtyFlags();
                    break;
            }
            return ok;
        }

        /// <summary>
        /// Serializes each option that is not read-only. A suppression clone is written first if
        /// one exists, otherwise the simple-mode stash, otherwise the live option. Unknown elements
        /// are appended last. For example, an option suppressed while offline is saved with its
        /// value from before suppression, so the next online start loads the user's choice.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "By design: MemoryStream disposed by using-statement.")]
        private XmlDocument GenerateOptionDocument(OptionId[] optionsToExclude = null)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.NewLineChars = Environment.NewLine;
                // Entitizing newlines keeps line breaks inside values intact when the document is
                // parsed back.
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.NewLineOnAttributes = true;
                settings.Indent = true;

                XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings);
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement("Options");

                foreach (var option in _options.Values)
                {
                    if (option.ReadOnly)
                        continue;
                    if (optionsToExclude != null && optionsToExclude.Any(o => o == option.OptionId))
                        continue;
                    if (_neverUpdateServerOptions.ContainsKey(option.OptionId))
                    {
                        //store the option server value
                        _neverUpdateServerOptions[option.OptionId].Serialize(xmlWriter);
                    }
                    else if (_savedAdvancedModeOptions.ContainsKey(option.OptionId))
                    {
                        //store the saved advanced mode value
                        _savedAdvancedModeOptions[option.OptionId].Serialize(xmlWriter);
                    }
                    else
                    {
                        option.Serialize(xmlWriter);
                    }
                }

                foreach (var option in _unknownServerOptions)
                {
                    // The unknown element's markup is copied as-is, with its original attributes
                    // and children.
                    xmlWriter.WriteRaw(option.OuterXml);
                }

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                // The stream is rewound so Load parses the document that was just written.
                memoryStream.Position = 0;
                var generatedOptionDoc = new XmlDocument();
                generatedOptionDoc.Load(memoryStream);
                xmlWriter.Close();
                return generatedOptionDoc;
            }
        }

        /// <summary>
        /// Applies the client profile onto the loaded options. For each setting whose key names a
        /// known option, it marks the option as available on the server and stores the server value
        /// by option type. Locked settings make the option Forced. Following options then take the
        /// server value. One save follows when any non-read-only option changed its value or follow
        /// state.
        /// </summary>
        private void MergeClientProfile()
        {
            bool requriedToSaveClientChange = false;
            if (_clientProfile == null || _clientProfile.ClientProfileSettings == null)
                return;

            foreach (var clientProfileSetting in _clientProfile.ClientProfileSettings)
            {
                try
                {
                    // Enum.TryParse without ignoreCase is case-sensitive. It also accepts numeric
                    // text.
                    if (Enum.TryParse(clientProfileSetting.Key.ToString(), out OptionId clientOption))
                    {
                        if (_options.TryGetValue(clientOption, out var option))
                        {
                            // The flag is set before the value is parsed, so a setting whose value
                            // fails below still counts as available on the server.
                            option.AvailableOnServer = true;
                            if (option is EnumOption)
                            {
                                var enumOption = option as EnumOption;
                                // IsDefined with a string checks names only and is case-sensitive,
                                // so numeric text is rejected here. An undefined value is logged,
                                // and continue also skips the lock handling.
                                if (Enum.IsDefined(enumOption.EnumType, clientProfileSetting.Value.ToString()))
                                {
                                    enumOption.ServerValue = (Enum)Enum.Parse(enumOption.EnumType, clientProfileSetting.Value.ToString());
                                }
                                else
                                {
                                    LogManager.GetLogger("ClientLogger").LogDebug("LoadClientProfile EXCEPTION, key=" + clientProfileSetting.Key + " value=" + clientProfileSetting.Value + " exception=Could not parse the EnumOption value");
                                    continue;
                                }
                            }
                            else if (option is IntegerOption)
                            {
                                var intOption = option as IntegerOption;
                                // Non-numeric text throws FormatException. The catch below logs it
                                // and moves on, leaving ServerValue unset.
                                intOption.ServerValue = int.Parse(clientProfileSetting.Value, CultureInfo.InvariantCulture);
                            }
                            else if (option is StringOption)
                            {
                                var stringOpiton = option as StringOption;
                                stringOpiton.ServerValue = clientProfileSetting.Value.ToString();
                            }
                            else if (option is SecretStringOption)
                            {
                                var secretStringOption = option as SecretStringOption;
                                secretStringOption.ServerValue = clientProfileSetting.Value.ToString();
                            }
                            else if (option is CustomTimeZoneOption)
                            {
                                var timeZoneOption = option as CustomTimeZoneOption;
                                timeZoneOption.SetServerValueFromId(clientProfileSetting.Value);
                            }
                            else if (option is CustomOption)
                            {
                                var customOption = (CustomOption)option;
                                customOption.SetServerValue(clientProfileSetting.Value, true);
                            }

                            // Locking moves the option to Forced. If it had been Disabled, that
                            // change alone is enough to need a save, unless the option is
                            // read-only.
                            if (clientProfileSetting.Locked)
                            {
                                if (option.FollowServer == OptionBase.FollowServerType.Disabled)
                                {
                                    if (!option.ReadOnly)
                                        requriedToSaveClientChange = true;
                                }
                                option.FollowServer = OptionBase.FollowServerType.Forced;
                            }
                            else if (option.OptionId == OptionId.SimpleMode && option.FollowServer != OptionBase.FollowServerType.Disabled)
                            {
                                // An unlocked SimpleMode setting stops the option following the
                                // server, so its value here matters only at first start through
                                // IsInitialModeSimple.
                                if (!option.ReadOnly)
                                    requriedToSaveClientChange = true;
                                option.FollowServer = OptionBase.FollowServerType.Disabled;
                            }

                            if (option.FollowServer != OptionBase.FollowServerType.Disabled)
                            {
                                // ApplyServerValue reports whether the option's state changed.
                                // Only then, and only for options that are not read-only, is a
                                // save needed.
                                bool stateChanged = option.ApplyServerValue();
                                if (stateChanged && !option.ReadOnly)
                                    requriedToSaveClientChange = true;
                            }
                        }
                    }
                    else
                    {
                        LogManager.GetLogger("ClientLogger").LogDebug("LoadClientProfile EXCEPTION, key=" + clientProfileSetting.Key + " exception=Could not parse the Option Enum");
                    }
                }
                catch (Exception e)
                {
                    // A failure on one setting is logged and the loop continues with the next.
                    LogManager.GetLogger("ClientLogger").LogDebug("LoadClientProfile EXCEPTION, key=" + clientProfileSetting.Key + " exception=" + e.Message);
                }
            }

            // Options the profile did not name stop following the server, so they keep their user
            // or default value.
            foreach (var option in _options.Values)
            {
                if (!option.AvailableOnServer)
                {
                    option.FollowServer = OptionBase.FollowServerType.Disabled;
                }
            }

            // A single save is made after all settings are merged, called directly, so exceptions
            // are not caught here.
            if (requriedToSaveClientChange)
                SaveUserData();
        }

        /// <summary>
        /// Caches the profile as XML under ClientProfiles in the application data folder, named by
        /// the profile id. The file ends with a validate element holding GenerateHashCode. A null
        /// profile writes nothing. File errors are only traced, so a failed write just means the
        /// next load fetches from the server again.
        /// </summary>
        private void WriteToCache(ClientProfile clientProfile)
        {
            if (clientProfile != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                    xmlTextWriter.WriteStartDocument(true);
                    xmlTextWriter.WriteStartElement("clientprofile");
                    xmlTextWriter.WriteElementString("fileversion", _cacheFileVersion);
                    xmlTextWriter.WriteElementString("id", clientProfile.Id.ToString());

                    // A null name is written as an empty element. ReadFromCache then reads "", and
                    // GenerateHashCode treats null as "", so the stored hash still matches.
                    if (clientProfile.Name != null)
                    {
                        xmlTextWriter.WriteElementString("name", clientProfile.Name);
                    }
                    else
                    {
                        xmlTextWriter.WriteElementString("name", "");
                    }

                    if (clientProfile.Description != null)
                    {
                        xmlTextWriter.WriteElementString("description", clientProfile.Description);
                    }
                    else
                    {
                        xmlTextWriter.WriteElementString("description", "");
                    }

                    // Dates are stored as UTC with seven fractional digits, which is the full tick
                    // resolution. ReadFromCache parses the same format, so SettingsLastModified
                    // can round-trip exactly.
                    xmlTextWriter.WriteElementString("lastmodified", clientProfile.LastModified.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture));
                    xmlTextWriter.WriteElementString("settingslastmodified", clientProfile.SettingsLastModified.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture));


                    xmlTextWriter.WriteStartElement("settings");

                    foreach (var setting in clientProfile.ClientProfileSettings)
                    {
                        xmlTextWriter.WriteStartElement("setting");
                        xmlTextWriter.WriteAttributeString("key", setting.Key.ToString());
                        xmlTextWriter.WriteAttributeString("value", setting.Value.ToString());
                        // bool.ToString gives "True" or "False". ReadFromCache reads it with
                        // Convert.ToBoolean, and both hash calculations use the same ToString
                        // text.
                        xmlTextWriter.WriteAttributeString("locked", setting.Locked.ToString());
                        xmlTextWriter.WriteEndElement();
                    }

                    xmlTextWriter.WriteEndElement();

                    // The hash is written as invariant-culture integer text. ReadFromCache
                    // recomputes it and compares.
                    xmlTextWriter.WriteElementString("validate", GenerateHashCode(clientProfile).ToString(CultureInfo.InvariantCulture));

                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                    xmlTextWriter.Flush();
                    memoryStream.Position = 0;
                    // The buffer is parsed into an XmlDocument so that it can be written to disk
                    // with Save.
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(memoryStream);
                    xmlTextWriter.Close();

                    try
                    {
                        var path = ApplicationDataPath.BuildApplicationDataFilePath(@"ClientProfiles\" + clientProfile.Id + ".xml");
                        // Make sure that the directory exists.
                        var directoryName = Path.GetDirectoryName(path);
                        var di = new DirectoryInfo(directoryName);
                        // Creates the ClientProfiles folder on first use.
                        if (!di.Exists)
                        {
                            di.Create();
                        }

                        // Make sure that xdoc is successfully saved in temporary file before overwriting the configurationfile.
                        if (!File.Exists(path))
                        {
                            xdoc.Save(path);
                        }
                        else
                        {
                            // An existing file is replaced in steps: write a temp file, delete the
                            // old file, then move the temp file into place. If this breaks off
                            // between delete and move, the leftover .tmp is deleted by the next
                            // write, and reads in between find no cache file.
                            var tempConfigurationPath = path + ".tmp";
                            if (File.Exists(tempConfigurationPath))
                            {
                                // Delete the old temporaryfile.
                                File.Delete(tempConfigurationPath);
                            }

                            // Write the configurationfile to a temporary file.
                            xdoc.Save(tempConfigurationPath);

                            if (File.Exists(path))
                            {
                                // Delete the configurationfile, before the temporary file replaces it.
                                File.Delete(path);
                            }

                            File.Move(tempConfigurationPath, path);
                        }

                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine("Exception: " + e.Message);
                        System.Diagnostics.Trace.WriteLine(e.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a profile from its cache file. Any missing or unparsable required element, an
        /// id mismatch, or a hash mismatch returns null, which LoadClientProfile treats as a cache
        /// miss. If the file cannot be loaded, every check below is skipped and the profile comes
        /// back with only Id set, not null. It is then used only if its SettingsLastModified equals
        /// the server's.
        /// </summary>
        private static ClientProfile ReadFromCache(Guid clientProfileId)
        {
            ClientProfile cachedClientProfile = new ClientProfile();
            List<ClientProfileSetting> settings = new List<ClientProfileSetting>();
            cachedClientProfile.Id = clientProfileId;

            XmlDocument xmlDocument = null;
            try
            {
                string cacheFilename = ApplicationDataPath.BuildApplicationDataFilePath(@"ClientProfiles\" + cachedClientProfile.Id + ".xml");
                xmlDocument = new XmlDocument();
                // With no resolver, loading does not fetch any external resources referenced by
                // the file.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(cacheFilename);
            }
            catch (Exception)
            {
                xmlDocument = null;
            }

            //Check whether it has right data
            if (xmlDocument != null)
            {
                XmlNode idNode = xmlDocument.SelectSingleNode("/clientprofile/id");
                if (idNode != null)
                {
                    try
                    {
                        // A malformed GUID throws here and is turned into null by the catch. A
                        // file for another profile also gives null.
                        Guid id = new Guid(idNode.InnerText);
                        if (id != clientProfileId)
                            return null;
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                XmlNode nameNode = xmlDocument.SelectSingleNode("/clientprofile/name");
                if (nameNode != null)
                {
                    cachedClientProfile.Name = nameNode.InnerText;
                }
                else
                {
                    return null;
                }
                XmlNode descriptionNode = xmlDocument.SelectSingleNode("/clientprofile/description");
                if (descriptionNode != null)
                {
                    cachedClientProfile.Description = descriptionNode.InnerText;
                }
                else
                {
                    return null;
                }
                XmlNode lastmodifiedNode = xmlDocument.SelectSingleNode("/clientprofile/lastmodified");
                if (lastmodifiedNode != null)
                {
                    try
                    {
                        cachedClientProfile.LastModified = DateTime.ParseExact(
                            lastmodifiedNode.InnerText,
                            "yyyy-MM-ddTHH:mm:ss.fffffff",
                            CultureInfo.InvariantCulture);
                        // The text was written as UTC, so the parsed value is marked as UTC.
                        cachedClientProfile.LastModified =
                            DateTime.SpecifyKind(cachedClientProfile.LastModified, DateTimeKind.Utc);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
                XmlNode settingsLastModifiedNode = xmlDocument.SelectSingleNode("/clientprofile/settingslastmodified");
                if (settingsLastModifiedNode != null)
                {
                    try
                    {
                        cachedClientProfile.SettingsLastModified = DateTime.ParseExact(
                            settingsLastModifiedNode.InnerText,
                            "yyyy-MM-ddTHH:mm:ss.fffffff",
                            CultureInfo.InvariantCulture);
                        cachedClientProfile.SettingsLastModified =
                            DateTime.SpecifyKind(cachedClientProfile.SettingsLastModified, DateTimeKind.Utc);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                XmlNodeList settingsNodeList = xmlDocument.SelectNodes("/clientprofile/settings/setting");
                foreach (XmlNode settingNode in settingsNodeList)
                {
                    ClientProfileSetting setting = new ClientProfileSetting();
                    if (setting != null)
                    {
                        setting.Key = settingNode.Attributes["key"].InnerText;
                        setting.Value = settingNode.Attributes["value"].InnerText;
                        // The locked attribute holds the "True" or "False" text written by
                        // WriteToCache.
                        setting.Locked = Convert.ToBoolean(settingNode.Attributes["locked"].InnerText, CultureInfo.InvariantCulture);

                        settings.Add(setting);
                    }
                }
                cachedClientProfile.ClientProfileSettings = settings.ToArray();

                //Verify the hash code
                XmlNode validateNode = xmlDocument.SelectSingleNode("/clientprofile/validate");
                // The hash covers the id, the name and every setting. A change to any of these in
                // the file makes the sum differ and the cache is ignored. Description and dates
                // are not covered.
                if (validateNode != null)
                {
                    if (!int.TryParse(validateNode.InnerText, out var savedHash))
                        return null;
                    if (savedHash != GenerateHashCode(cachedClientProfile))
                        return null;
                }
                else
                {
                    return null;
                }
            }

            return cachedClientProfile;
        }

        /// <summary>
        /// Adds the string hash codes of the id text, the name (null taken as ""), and each
        /// setting's key, value and locked text. int addition is unchecked by default, so overflow
        /// wraps. Because it is a plain sum, reordering the settings gives the same value:
        /// key-value pairs A then B sum the same as B then A.
        /// </summary>
        private static int GenerateHashCode(ClientProfile clientProfile)
        {
            int result = 0;

            result += clientProfile.Id.ToString().GetHashCode();
            result += (clientProfile.Name ?? string.Empty).GetHashCode();

            foreach (ClientProfileSetting clientProfileSetting in clientProfile.ClientProfileSettings)
            {
                result += clientProfileSetting.Key.GetHashCode();
                result += clientProfileSetting.Value.GetHashCode();
                result += clientProfileSetting.Locked.ToString().GetHashCode();
            }

            return result;
        }

        /// <summary>
        /// Applies a stashed clone to the live option and clears its dirty flag, so the restore
        /// does not look like a user edit. The indexer throws KeyNotFoundException for an id
        /// missing from _options; the stash ids all came from it.
        /// </summary>
        private void RestoreOption(OptionBase optionBase)
        {
            var option = _options[optionBase.OptionId];
            option.ApplyOption(optionBase);
            option.IsDirty = false;
        }

        /// <summary>
        /// Forces one enum option to its suppressed value. Missing ids and options that are not
        /// EnumOption are ignored. For offline or server-feature suppression it records a clone of
        /// the value once, on the first call, and hides the option from the dialog. Simple-mode
        /// suppression does neither.
        /// </summary>
        private void SuppressOption(OptionId optionId, bool settingSimpleMode = false)
        {
            if (!_options.TryGetValue(optionId, out var option))
                return;

            if (option is EnumOption == false)
                return;

            // Only the first clone is kept, so repeated suppression of the same id still saves the
            // value from before any suppression.
            if (settingSimpleMode == false && !_neverUpdateServerOptions.ContainsKey(optionId))
            {
                _neverUpdateServerOptions.Add(optionId, (OptionBase)option.Clone());
            }

            EnumOption enumOption = (EnumOption)option;

            // The type of the current value selects the forced value. For example, an
            // OptionAvailable becomes Unavailable and an OptionShowHide becomes Hide. Enum types
            // not listed keep their value but are still recorded and hidden.
            if (enumOption.Value is OptionAvailable)
                enumOption.SetValue(OptionAvailable.Unavailable);
            else if (enumOption.Value is OptionShowHide)
                enumOption.SetValue(OptionShowHide.Hide);
            else if (enumOption.Value is OptionDefaultImageQuality)
                enumOption.SetValue(OptionDefaultImageQuality.Full);
            else if (enumOption.Value is OptionBookmarkMode)
                enumOption.SetValue(OptionBookmarkMode.Unavailable);
            else if (enumOption.Value is OptionGisMapCacheCleanUp)
                enumOption.SetValue(OptionGisMapCacheCleanUp.RemoveIfNotUsed);
            else if (enumOption.Value is OptionYesNo)
                enumOption.SetValue(OptionYesNo.No);
            else if (enumOption.Value is OptionEnabled)
                enumOption.SetValue(OptionEnabled.Disabled);

            if (!settingSimpleMode)
            {
                option.HideInOptionsDialog = true;
            }

            // Clearing the flag keeps Save from treating the forced value as a user change.
            option.IsDirty = false;
        }

        /// <summary>
        /// Returns the args so the caller can read Cancel. Handlers run only after Init has
        /// finished.
        /// </summary>
        private ApplicationSimpleModeChangingCancelEventArgs FireApplicationSimpleModeChanging()
        {
            var e = new ApplicationSimpleModeChangingCancelEventArgs();

            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave it null.
            var handler = ApplicationSimpleModeChanging;
            if (handler != null && _optionsLoaded)
                handler(this, e);

            return e;
        }

        /// <summary>
        /// Silent until Init has finished, so loading raises only OptionsLoaded and no per-option
        /// events.
        /// </summary>
        private void FireOptionChanged(OptionChangedEventArgs e)
        {
            var handler = OptionChanged;
            if (handler != null && _optionsLoaded)
                handler(this, e);
        }
    }
}
