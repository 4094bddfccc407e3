/*
 * Provides the settings view model for the merged media export format, a WPF view model over the
 * shared export data. Its properties read from and write to Export.VideoClipMergedFormatData
 * directly, so the view model holds no copy of the chosen values, only its option lists and
 * editability flags. Each editability flag is derived from the server's follow-server setting for
 * a matching option id, and a setting is locked when that setting is Forced. Every setter that
 * changes a value also re-raises FormatDescriptionAsString, which rebuilds a comma-separated
 * summary of all current choices. The sequence type drives padding: Adaptive forces padding off
 * and locks it, and a server-forced padding value is remembered so it can be restored later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.Options.MasterServers;
using VideoOS.RemoteClient.Application.Data.Options.Types;
using VideoOS.RemoteClient.Application.Data.Options.Types.Compression;
using VideoOS.RemoteClient.Application.Data.Options.Types.Enums;
using VideoOS.RemoteClient.Application.Data.Options.Types.Snapshot;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using Options = VideoOS.Common.SharedComponent.Options;


namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    /// <summary>
    /// Sits under FormatViewModelBase, which supplies Export, GetFollowServer, SetProperty and the
    /// size-estimation event used here. The nested option classes pair a localized label with an
    /// enum value, and the Selected* getters map the stored enum back to the matching list entry.
    /// </summary>
    internal class VideoClipMergedExportFormatViewModel : FormatViewModelBase
    {
        /// <summary>
        /// Filled only by BuildDefinedFormats, which the constructor calls first, because the
        /// SelectedFormat getter enumerates this list without a null check.
        /// </summary>
        private List<FormatOption> _formats;
        private bool _changingSelectedOutputTypeIsAllowed;
        /// <summary>
        /// The padding value the server imposed when padding is Forced, captured once at
        /// construction so it survives being cleared by an Adaptive sequence type.
        /// </summary>
        private bool _addPaddingOptionFromServer;
        private bool _changingSelectedFormatIsAllowed;
        public VideoClipMergedExportFormatViewModel(IDialogController dialogController, ExportDataViewModel exportDataViewModel, Application.Controllers.ControllerManager.IControllerManager controllerManager)
            : base(dialogController, Strings.MergedMediaFormatTitle, exportDataViewModel, controllerManager, exportDataViewModel.VideoClipMergedFormatIncludedAndAvailable,
                  "Merged media player format")
        {
            // Editability flags are computed first, and option lists come next, because
            // UpdateServerPaddingOption needs _sequenceType filled before it reads
            // SelectedSequenceType.SequenceType.
            BuildDefinedFormats();
            UpdateChangingMergedMediaOutputTypesIsAllowed();
            UpdateChangingSelectedFormatIsAllowed();
            UpdateChangingConstantRateFactorsIsAllowed();
            UpdateChangingResolutionIsAllowed();
            UpdateChangingOutputIsAllowed();
            UpdateChangingFpsIsAllowed();
            UpdateChangingPreventUpscalingIsAllowed();
            UpdateChangingIncludeCameraNamesIsAllowed();
            UpdateChangingIncludeTimestampsIsAllowed();
            UpdateChangingSequenceTypeIsAllowed();

            // Each list is built once and never rebuilt, so the option instances the view binds to
            // remain the same for the life of this view model.
            BuildDefinedResolutions();
            BuildDefinedFps();
            BuildDefinedCRFPresets();
            BuildDefinedMergedMediaOutputTypes();
            BuildDefinedSequenceType();

            // Must run before UpdateChangingAddPaddingIsAllowed and after
            // BuildDefinedSequenceType. It saves the forced AddPadding before
            // UpdatePaddingBasedOnSequenceType may overwrite it with false.
            UpdateServerPaddingOption();
            UpdateChangingAddPaddingIsAllowed();

            // The command ignores its parameter and only toggles the advanced-settings panel and
            // its button label.
            ChangeAdvancedSettingsButtonCommand = new DelegateCommand(action => { SwapAdvancedSettingsEnabled(); });
        }

        /// <summary>
        /// Exposes the same data object that every property in this class reads and writes, so the
        /// base class and this view model share one source of truth.
        /// </summary>
        internal override FormatDataBase Model => Export.VideoClipMergedFormatData;

        public DelegateCommand ChangeAdvancedSettingsButtonCommand { get; private set; }
        /// <summary>
        /// Starts with the "show" label to match _advancedSettingsIsEnabled, which starts false, so
        /// the button offers to show the hidden panel.
        /// </summary>
        private string _advancedSettingsString = Strings.MergedMediaShowAdvancedSettings;
        private List<CRFPresetOption> _cRFPresetOptions = new List<CRFPresetOption>();
        private List<ResolutionOption> _resolution = new List<ResolutionOption>();
        private List<FpsOption> _fps = new List<FpsOption>();
        private List<MergedMediaOutputTypeOption> _mergedMediaOutputType = new List<MergedMediaOutputTypeOption>();
        private List<SequenceTypeOption> _sequenceType = new List<SequenceTypeOption>();

        /// <summary>
        /// Inclusion is stored in two places, the base state and the model's IncludeFormat flag.
        /// The setter writes both in one chained assignment, so they cannot drift apart through
        /// this property.
        /// </summary>
        public override bool IsIncluded
        {
            get => base.IsIncluded;
            set
            {
                // The summary is refreshed after the assignment so it reflects the new inclusion
                // state.
                base.IsIncluded = Export.VideoClipMergedFormatData.IncludeFormat = value;
                OnPropertyChanged(nameof(FormatDescriptionAsString));
            }
        }

        public bool IncludeTimestamps
        {
            get => Export.VideoClipMergedFormatData.IncludeTimestamps;
            set
            {
                // Compares before writing so that rebinding the same value raises no change
                // notifications. The same pattern is used by every boolean option below.
                if (Export.VideoClipMergedFormatData.IncludeTimestamps != value)
                {
                    Export.VideoClipMergedFormatData.IncludeTimestamps = value;
                    OnPropertyChanged(nameof(IncludeTimestamps));
                    // The summary lists this flag, so it is re-raised together with the property
                    // itself.
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        public bool IncludeCameraNames
        {
            get => Export.VideoClipMergedFormatData.IncludeCameraNames;
            set
            {
                // Same pattern as IncludeTimestamps: write only on a real change, then notify both
                // the property and the summary.
                if (Export.VideoClipMergedFormatData.IncludeCameraNames != value)
                {
                    Export.VideoClipMergedFormatData.IncludeCameraNames = value;
                    OnPropertyChanged(nameof(IncludeCameraNames));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        public bool PreventUpscaling
        {
            get => Export.VideoClipMergedFormatData.PreventUpscaling;
            set
            {
                // Same pattern as IncludeTimestamps: write only on a real change, then notify both
                // the property and the summary.
                if (Export.VideoClipMergedFormatData.PreventUpscaling != value)
                {
                    Export.VideoClipMergedFormatData.PreventUpscaling = value;
                    OnPropertyChanged(nameof(PreventUpscaling));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        public bool AddPadding
        {
            get => Export.VideoClipMergedFormatData.AddPadding;
            set
            {
                // Also written internally by UpdatePaddingBasedOnSequenceType, and the change
                // check there keeps the summary from being re-raised when padding is already off.
                if (Export.VideoClipMergedFormatData.AddPadding != value)
                {
                    Export.VideoClipMergedFormatData.AddPadding = value;
                    OnPropertyChanged(nameof(AddPadding));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        // Can the user change the SelectedFormat?
        public bool ChangingSelectedFormatIsAllowed
        {
            // Set by UpdateChangingSelectedFormatIsAllowed; SetProperty handles the change
            // notification.
            get => _changingSelectedFormatIsAllowed;
            set => SetProperty(ref _changingSelectedFormatIsAllowed, value);
        }

        public FormatOption SelectedFormat
        {
            get
            {
                // Returns the first list entry whose Format equals the stored format, or null when
                // the stored value matches none of the two defined entries.
                foreach (FormatOption format in _formats.Where(format => format.Format == Export.VideoClipMergedFormatData.SelectedFormat))
                    return format;

                return null;
            }
            set
            {
                // Reads value.Format before comparing, so callers must pass a non-null option.
                if (Export.VideoClipMergedFormatData.SelectedFormat != value.Format)
                {
                    Export.VideoClipMergedFormatData.SelectedFormat = value.Format;
                    OnPropertyChanged(nameof(SelectedFormat));
                    // Only the format setter invalidates the size estimate, because switching
                    // between video-only and video-with-audio changes the amount of exported data.
                    OnSizeEstimationInvalidated();
                    // Re-reads the server rule after the change; the result depends only on the
                    // server option, not on the chosen value.
                    UpdateChangingSelectedFormatIsAllowed();
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        public List<FormatOption> DefinedFormats => _formats;

        // Can the user change the SelectedOutputType?
        public bool ChangingSelectedOutputTypeIsAllowed
        {
            // Backs a flag that nothing in this class assigns, so it keeps its default false
            // unless set from outside.
            get => _changingSelectedOutputTypeIsAllowed;
            set => SetProperty(ref _changingSelectedOutputTypeIsAllowed, value);
        }

        public MergedMediaOutputTypeOption SelectedOutputType
        {
            // Looks up the same stored output type as SelectedMergeMergedMediaOutputType; each
            // setter notifies only its own property name.
            get => _mergedMediaOutputType.FirstOrDefault(option => option.MergedOutputType == Export.VideoClipMergedFormatData.SelectedOutputType);

            set
            {
                // Reads value.MergedOutputType before comparing, so a null value is not accepted.
                if (Export.VideoClipMergedFormatData.SelectedOutputType != value.MergedOutputType)
                {
                    Export.VideoClipMergedFormatData.SelectedOutputType = value.MergedOutputType;
                    OnPropertyChanged(nameof(SelectedOutputType));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }


        /// <summary>
        /// Static, so it reads the application-wide ControllerManager rather than this instance's
        /// controller manager.
        /// </summary>
        public static Visibility FormatVisibility
        {
            get
            {
                // The null-conditional chain returns Collapsed whenever the controller, its system
                // information or its server configuration is not yet available.
                if (Application.Application.ControllerManager?.ApplicationController?.SystemInformation?.ServerConfiguration != null)
                {
                    Guid serverId = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                    // Options are taken for the master server only, so a per-server
                    // MkvExportDisabled flag on other servers has no effect here.
                    var options = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);

                    if (!options.MkvExportDisabled)
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Rebuilt on every read in a fixed order: content, codec, container, flags, sequence type,
        /// quality, resolution and frame rate. For example, VideoAudio, MP4, PreventUpscaling on,
        /// Sequential, Medium, FullHD and fps30 gives the texts of AVIAudioAndImages, H264, MP4,
        /// NoUpScale, Sequential, Medium, FullHD and 30 joined with ", ".
        /// </summary>
        public override string FormatDescriptionAsString
        {
            get
            {
                List<string> tmp = new List<string>();
                // Each enumerated part is skipped when no option matches the stored value or when
                // its label is empty, so an unknown stored value leaves a gap in the summary.
                if (SelectedFormat != null && !string.IsNullOrEmpty(SelectedFormat.DisplayName))
                {
                    switch (SelectedFormat.Format)
                    {
                        case MergedMediaFormat.VideoOnly:
                            tmp.Add(Strings.ExportFormatDescription_VideoClipFormat_AVIImages);
                            break;

                        case MergedMediaFormat.VideoAudio:
                            tmp.Add(Strings.ExportFormatDescription_VideoClipFormat_AVIAudioAndImages);
                            break;
                    }

                }

                // The codec part is added unconditionally and does not depend on any selection.
                tmp.Add(Strings.MergedMediaControlCodecH264);

                if (SelectedMergeMergedMediaOutputType != null && !string.IsNullOrEmpty(SelectedMergeMergedMediaOutputType.DisplayName))
                {
                    switch (SelectedMergeMergedMediaOutputType.MergedOutputType)
                    {
                        case MergedMediaOutputType.MKV:
                            tmp.Add(Strings.MergedMediaOutputTypeMKV);
                            break;

                        case MergedMediaOutputType.MP4:
                            tmp.Add(Strings.MergedMediaOutputTypeMP4);
                            break;
                    }
                }
                // The four boolean flags add their text only when true; a false flag adds nothing.
                if (PreventUpscaling)
                {
                    tmp.Add(Strings.MergedMediaNoUpScale);
                }
                if (AddPadding)
                {
                    tmp.Add(Strings.MergedMediaAddPadding);
                }
                if (IncludeTimestamps)
                {
                    tmp.Add(Strings.MergedMediaIncludeTimeStamps);
                }
                if (IncludeCameraNames)
                {
                    tmp.Add(Strings.MergedMediaIncludeCameraNames);
                }
                if (SelectedSequenceType != null && !string.IsNullOrEmpty(SelectedSequenceType.DisplayName))
                {
                    switch (SelectedSequenceType.SequenceType)
                    {
                        case SequenceType.Sequential:
                            tmp.Add(Strings.MergedMediaSequenceTypeSequential);
                            break;

                        case SequenceType.Adaptive:
                            tmp.Add(Strings.MergedMediaSequenceTypeAdaptive);
                            break;
                    }
                }
                if (SelectedCRFPreset != null && !string.IsNullOrEmpty(SelectedCRFPreset.DisplayName))
                {
                    switch (SelectedCRFPreset.CRFPreset)
                    {
                        case CRFPreset.Highest:
                            tmp.Add(Strings.MergedMediaConstantRateFactorHighest);
                            break;

                        case CRFPreset.High:
                            tmp.Add(Strings.MergedMediaConstantRateFactorHigh);
                            break;

                        case CRFPreset.Medium:
                            tmp.Add(Strings.MergedMediaConstantRateFactorMedium);
                            break;

                        case CRFPreset.Low:
                            tmp.Add(Strings.MergedMediaConstantRateFactorLow);
                            break;

                        case CRFPreset.Lowest:
                            tmp.Add(Strings.MergedMediaConstantRateFactorLowest);
                            break;
                    }
                }
                if (SelectedResolution != null && !string.IsNullOrEmpty(SelectedResolution.DisplayName))
                {
                    switch (SelectedResolution.Resolution)
                    {
                        case Resolutions.UHD4k:
                            tmp.Add(Strings.MergedMediaResolutionUHD4K);
                            break;

                        case Resolutions.HD:
                            tmp.Add(Strings.MergedMediaResolutionHD);
                            break;

                        case Resolutions.FullHD:
                            tmp.Add(Strings.MergedMediaResolutionFullHD);
                            break;

                        case Resolutions.SD:
                            tmp.Add(Strings.MergedMediaResolutionSD);
                            break;
                    }
                }
                if (SelectedFps != null && !string.IsNullOrEmpty(SelectedFps.DisplayName))
                {
                    switch (SelectedFps.Fps)
                    {
                        case FramesPerSecond.fps15:
                            tmp.Add(Strings.MergedMediaFramePerSecond15);
                            break;

                        case FramesPerSecond.fps24:
                            tmp.Add(Strings.MergedMediaFramePerSecond24);
                            break;

                        case FramesPerSecond.fps30:
                            tmp.Add(Strings.MergedMediaFramePerSecond30);
                            break;

                        case FramesPerSecond.fps60:
                            tmp.Add(Strings.MergedMediaFramePerSecond60);
                            break;
                    }
                }
                // Keeps the summary from being an empty string if no part was added.
                if (tmp.Count == 0)
                    tmp.Add("-");


                // Parts are separated by a comma and a space, and no trailing separator is added.
                return string.Join(", ", tmp);
            }
        }

        private void BuildDefinedFormats()
        {
            // Replaces the list instead of appending to it, unlike the other Build* methods that
            // add to field-initialized lists.
            _formats = new List<FormatOption>();
            // The order here is the order shown in the view; audio-and-video comes first.
            _formats.Add(new FormatOption() { DisplayName = Strings.AVIAudioAndImages, Format = MergedMediaFormat.VideoAudio });
            _formats.Add(new FormatOption() { DisplayName = Strings.AVIImages, Format = MergedMediaFormat.VideoOnly });
        }

        // Can the user change the SelectedFormat?
        private void UpdateChangingSelectedFormatIsAllowed()
        {
            // Final value: editable unless the server marks the MergeVideoFormat option as Forced.
            ChangingSelectedFormatIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormat);
            ChangingSelectedFormatIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // Should AdvancedSettings be shown?
        private bool _advancedSettingsIsEnabled;
        /// <summary>
        /// The setter notifies ShowMergeMediaExportSettings, which is derived from this value, so
        /// the panel's visibility follows each toggle.
        /// </summary>
        public bool AdvancedSettingsIsEnabled
        {
            get => _advancedSettingsIsEnabled;
            set
            {
                _advancedSettingsIsEnabled = value;

                OnPropertyChanged(nameof(ShowMergeMediaExportSettings));
            }
        }

        // AdvancedSettingsString
        public string AdvancedSettingsString
        {
            // Changed only by SwapAdvancedSettingsEnabled, which keeps the label opposite to the
            // panel state.
            get => _advancedSettingsString;
            set => SetProperty(ref _advancedSettingsString, value);
        }

        // Method to swap between AdvancedSettingsIsEnabled
        private void SwapAdvancedSettingsEnabled()
        {
            // The flag is flipped first, and the label is then chosen from the new value: an open
            // panel shows the "hide" text.
            AdvancedSettingsIsEnabled = !AdvancedSettingsIsEnabled;
            // Update text depending on the variable
            AdvancedSettingsString = AdvancedSettingsIsEnabled
                ? Strings.MergedMediaHideAdvancedSettings
                : Strings.MergedMediaShowAdvancedSettings;
        }

        // Show or hide advanced settings for merged media export
        public Visibility ShowMergeMediaExportSettings => AdvancedSettingsIsEnabled ? Visibility.Visible : Visibility.Collapsed;

        // Can the user change the ConstantRateFactor?
        private bool _changingConstantRateFactorsIsAllowed;
        /// <summary>
        /// Set from the server's CRF-preset option by UpdateChangingConstantRateFactorsIsAllowed.
        /// </summary>
        public bool ChangingConstantRateFactorsIsAllowed
        {
            get => _changingConstantRateFactorsIsAllowed;
            set => SetProperty(ref _changingConstantRateFactorsIsAllowed, value);
        }

        // Can the user change the Output?
        private bool _changingOutputIsAllowed;
        /// <summary>
        /// Derived from the same MergeVideoFormat option id as ChangingSelectedFormatIsAllowed, so
        /// the two flags always end up equal.
        /// </summary>
        public bool ChangingOutputIsAllowed
        {
            get => _changingOutputIsAllowed;
            set => SetProperty(ref _changingOutputIsAllowed, value);
        }

        private void UpdateChangingOutputIsAllowed()
        {
            // Final value: editable unless the server forces the MergeVideoFormat option.
            ChangingOutputIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormat);
            ChangingOutputIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        private void UpdateChangingConstantRateFactorsIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatCRFPreset.
            ChangingConstantRateFactorsIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatCRFPreset);
            ChangingConstantRateFactorsIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // _cRfPresetOptions
        public List<CRFPresetOption> DefinedCRfPresetOptions => _cRFPresetOptions;

        // Method to add constant rate factors
        private void BuildDefinedCRFPresets()
        {
            // Listed from highest to lowest, and this is the order shown in the view.
            _cRFPresetOptions.Add(new CRFPresetOption() { DisplayName = Strings.MergedMediaConstantRateFactorHighest, CRFPreset = CRFPreset.Highest });
            _cRFPresetOptions.Add(new CRFPresetOption() { DisplayName = Strings.MergedMediaConstantRateFactorHigh, CRFPreset = CRFPreset.High });
            _cRFPresetOptions.Add(new CRFPresetOption() { DisplayName = Strings.MergedMediaConstantRateFactorMedium, CRFPreset = CRFPreset.Medium });
            _cRFPresetOptions.Add(new CRFPresetOption() { DisplayName = Strings.MergedMediaConstantRateFactorLow, CRFPreset = CRFPreset.Low });
            _cRFPresetOptions.Add(new CRFPresetOption() { DisplayName = Strings.MergedMediaConstantRateFactorLowest, CRFPreset = CRFPreset.Lowest });
        }

        // Get/Set SelectedConstantRateFactor
        public CRFPresetOption SelectedCRFPreset
        {
            // Returns null when the stored preset matches none of the five entries; the summary
            // then omits the quality part.
            get => _cRFPresetOptions.FirstOrDefault(option => option.CRFPreset == Export.VideoClipMergedFormatData.SelectedCRFPreset);

            set
            {
                // Reads value.CRFPreset first, so a null option is not accepted.
                if (Export.VideoClipMergedFormatData.SelectedCRFPreset != value.CRFPreset)
                {
                    Export.VideoClipMergedFormatData.SelectedCRFPreset = value.CRFPreset;
                    OnPropertyChanged(nameof(SelectedCRFPreset));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        // Can the user change @Strings.MergedMediaNoUpScale?
        private bool _changingPreventUpscalingIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatPreventAutomaticUpscale option.
        /// </summary>
        public bool ChangingPreventUpscalingIsAllowed
        {
            get => _changingPreventUpscalingIsAllowed;
            set => SetProperty(ref _changingPreventUpscalingIsAllowed, value);
        }

        private void UpdateChangingPreventUpscalingIsAllowed()
        {
            // Final value: editable unless the server forces
            // MergeVideoFormatPreventAutomaticUpscale.
            ChangingPreventUpscalingIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatPreventAutomaticUpscale);
            ChangingPreventUpscalingIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // Can the user change @Strings.MergedMediaAddPadding?
        private bool _changingAddPaddingIsAllowed;
        /// <summary>
        /// Recomputed both at construction and whenever the sequence type changes, because it
        /// depends on both values.
        /// </summary>
        public bool ChangingAddPaddingIsAllowed
        {
            get => _changingAddPaddingIsAllowed;
            set => SetProperty(ref _changingAddPaddingIsAllowed, value);
        }

        private void UpdateChangingAddPaddingIsAllowed()
        {
            // Padding is locked for two reasons: the server forces it, or Adaptive is selected.
            // For example, with a non-forced server option and Adaptive selected, the result is
            // false.
            ChangingAddPaddingIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatIncludePadding);
            // Reads the sequence type from the model, so the model must already hold the new value
            // when this runs from the SelectedSequenceType setter.
            ChangingAddPaddingIsAllowed = followServer != OptionBase.FollowServerType.Forced &&
                Export.VideoClipMergedFormatData.SelectedSequenceType != SequenceType.Adaptive;
        }

        private void UpdateServerPaddingOption()
        {
            // Called only from the constructor, so the saved value is the one present when the
            // dialog opens.
            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatIncludePadding);
            if (followServer == OptionBase.FollowServerType.Forced)
            {
                // Must be captured before UpdatePaddingBasedOnSequenceType, which may clear
                // AddPadding for Adaptive and would otherwise lose the server's value.
                _addPaddingOptionFromServer = AddPadding;
            }
            UpdatePaddingBasedOnSequenceType();
        }

        // Can the user change the Resolution?
        private bool _changingResolutionIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatResolution option.
        /// </summary>
        public bool ChangingResolutionIsAllowed
        {
            get => _changingResolutionIsAllowed;
            set => SetProperty(ref _changingResolutionIsAllowed, value);
        }

        private void UpdateChangingResolutionIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatResolution.
            ChangingResolutionIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatResolution);
            ChangingResolutionIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // _resolution
        public List<ResolutionOption> DefinedResolution => _resolution;

        // Method to add resolutions
        private void BuildDefinedResolutions()
        {
            // Listed from largest to smallest, which is the display order.
            _resolution.Add(new ResolutionOption() { DisplayName = Strings.MergedMediaResolutionUHD4K, Resolution = Resolutions.UHD4k });
            _resolution.Add(new ResolutionOption() { DisplayName = Strings.MergedMediaResolutionFullHD, Resolution = Resolutions.FullHD });
            _resolution.Add(new ResolutionOption() { DisplayName = Strings.MergedMediaResolutionHD, Resolution = Resolutions.HD });
            _resolution.Add(new ResolutionOption() { DisplayName = Strings.MergedMediaResolutionSD, Resolution = Resolutions.SD });
        }

        // Get/Set SelectedResolution
        public ResolutionOption SelectedResolution
        {
            // Returns null when the stored resolution is not among the four entries.
            get => _resolution.FirstOrDefault(option => option.Resolution == Export.VideoClipMergedFormatData.SelectedResolution);

            set
            {
                // Reads value.Resolution first, so a null option is not accepted.
                if (Export.VideoClipMergedFormatData.SelectedResolution != value.Resolution)
                {
                    Export.VideoClipMergedFormatData.SelectedResolution = value.Resolution;
                    OnPropertyChanged(nameof(SelectedResolution));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        // Can the user change the Fps?
        private bool _changingFpsIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatFPS option.
        /// </summary>
        public bool ChangingFpsIsAllowed
        {
            get => _changingFpsIsAllowed;
            set => SetProperty(ref _changingFpsIsAllowed, value);
        }

        private void UpdateChangingFpsIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatFPS.
            ChangingFpsIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatFPS);
            ChangingFpsIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // _fps
        public List<FpsOption> DefinedFps => _fps;
        // Method to add fps
        private void BuildDefinedFps()
        {
            // Listed from lowest to highest frame rate, which is the display order.
            _fps.Add(new FpsOption() { DisplayName = Strings.MergedMediaFramePerSecond15, Fps = FramesPerSecond.fps15 });
            _fps.Add(new FpsOption() { DisplayName = Strings.MergedMediaFramePerSecond24, Fps = FramesPerSecond.fps24 });
            _fps.Add(new FpsOption() { DisplayName = Strings.MergedMediaFramePerSecond30, Fps = FramesPerSecond.fps30 });
            _fps.Add(new FpsOption() { DisplayName = Strings.MergedMediaFramePerSecond60, Fps = FramesPerSecond.fps60 });
        }

        // Get/Set SelectedFps
        public FpsOption SelectedFps
        {
            // Returns null when the stored frame rate matches none of the four entries.
            get => _fps.FirstOrDefault(option => option.Fps == Export.VideoClipMergedFormatData.SelectedFps);

            set
            {
                // Reads value.Fps first, so a null option is not accepted.
                if (Export.VideoClipMergedFormatData.SelectedFps != value.Fps)
                {
                    Export.VideoClipMergedFormatData.SelectedFps = value.Fps;
                    OnPropertyChanged(nameof(SelectedFps));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        // Can the user change @Strings.MergedMediaIncludeTimeStamps?
        private bool _changingIncludeTimestampsIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatIncludeTimestamps option.
        /// </summary>
        public bool ChangingIncludeTimestampsIsAllowed
        {
            get => _changingIncludeTimestampsIsAllowed;
            set => SetProperty(ref _changingIncludeTimestampsIsAllowed, value);
        }

        private void UpdateChangingIncludeTimestampsIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatIncludeTimestamps.
            ChangingIncludeTimestampsIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatIncludeTimestamps);
            ChangingIncludeTimestampsIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // Can the user change @Strings.MergedMediaIncludeCameraNames?
        private bool _changingIncludeCameraNamesIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatIncludeCameraNames option.
        /// </summary>
        public bool ChangingIncludeCameraNamesIsAllowed
        {
            get => _changingIncludeCameraNamesIsAllowed;
            set => SetProperty(ref _changingIncludeCameraNamesIsAllowed, value);
        }

        private void UpdateChangingIncludeCameraNamesIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatIncludeCameraNames.
            ChangingIncludeCameraNamesIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatIncludeCameraNames);
            ChangingIncludeCameraNamesIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // Can the user change the MergeMergedMediaOutputType?
        private bool _сhangingMergedMediaOutputTypesIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatOutputType option.
        /// </summary>
        public bool ChangingMergedMediaOutputTypesIsAllowed
        {
            get => _сhangingMergedMediaOutputTypesIsAllowed;
            set => SetProperty(ref _сhangingMergedMediaOutputTypesIsAllowed, value);
        }

        private void UpdateChangingMergedMediaOutputTypesIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatOutputType.
            ChangingMergedMediaOutputTypesIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatOutputType);
            ChangingMergedMediaOutputTypesIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // _mergedMediaOutputType
        public List<MergedMediaOutputTypeOption> DefinedMergedMediaOutputTypes => _mergedMediaOutputType;

        // Method to add Merged media output methods
        private void BuildDefinedMergedMediaOutputTypes()
        {
            // MP4 is listed before MKV.
            _mergedMediaOutputType.Add(new MergedMediaOutputTypeOption() { DisplayName = Strings.MergedMediaOutputTypeMP4, MergedOutputType = MergedMediaOutputType.MP4 });
            _mergedMediaOutputType.Add(new MergedMediaOutputTypeOption() { DisplayName = Strings.MergedMediaOutputTypeMKV, MergedOutputType = MergedMediaOutputType.MKV });
        }

        // Get/Set SelectedMergeMergedMediaOutputType
        public MergedMediaOutputTypeOption SelectedMergeMergedMediaOutputType
        {
            // Reads the same model field as SelectedOutputType; FormatDescriptionAsString uses
            // this property for the container part.
            get => _mergedMediaOutputType.FirstOrDefault(option => option.MergedOutputType == Export.VideoClipMergedFormatData.SelectedOutputType);
            set
            {
                // Reads value.MergedOutputType first, so a null option is not accepted.
                if (Export.VideoClipMergedFormatData.SelectedOutputType != value.MergedOutputType)
                {
                    Export.VideoClipMergedFormatData.SelectedOutputType = value.MergedOutputType;
                    OnPropertyChanged(nameof(SelectedMergeMergedMediaOutputType));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        // Can the user change the SequenceType?
        private bool _сhangingSequenceTypeIsAllowed;
        /// <summary>
        /// Set from the server's MergeVideoFormatVideoSequence option.
        /// </summary>
        public bool ChangingSequenceTypeIsAllowed
        {
            get => _сhangingSequenceTypeIsAllowed;
            set => SetProperty(ref _сhangingSequenceTypeIsAllowed, value);
        }

        private void UpdateChangingSequenceTypeIsAllowed()
        {
            // Final value: editable unless the server forces MergeVideoFormatVideoSequence.
            ChangingSequenceTypeIsAllowed = true; // default

            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatVideoSequence);
            ChangingSequenceTypeIsAllowed = followServer != OptionBase.FollowServerType.Forced;
        }

        // _sequenceType
        public List<SequenceTypeOption> DefinedSequenceType => _sequenceType;

        // Method to add sequence types
        private void BuildDefinedSequenceType()
        {
            // The padding logic depends on this list: UpdatePaddingBasedOnSequenceType
            // dereferences SelectedSequenceType, which is found here.
            _sequenceType.Add(new SequenceTypeOption() { DisplayName = Strings.MergedMediaSequenceTypeSequential, SequenceType = SequenceType.Sequential });
            _sequenceType.Add(new SequenceTypeOption() { DisplayName = Strings.MergedMediaSequenceTypeAdaptive, SequenceType = SequenceType.Adaptive });
        }

        // Get/Set SelectedSequenceType
        public SequenceTypeOption SelectedSequenceType
        {
            // Returns null when the stored sequence type is not in the list, and the padding
            // update would then fail when it reads SequenceType.
            get => _sequenceType.FirstOrDefault(option => option.SequenceType == Export.VideoClipMergedFormatData.SelectedSequenceType);
            set
            {
                if (Export.VideoClipMergedFormatData.SelectedSequenceType != value.SequenceType)
                {
                    // The model is updated before the padding steps because both of them read the
                    // sequence type back from the model.
                    Export.VideoClipMergedFormatData.SelectedSequenceType = value.SequenceType;
                    UpdateChangingAddPaddingIsAllowed();
                    // Switching to Adaptive clears padding; switching away from it restores the
                    // forced server value, or otherwise leaves padding as it was.
                    UpdatePaddingBasedOnSequenceType();
                    OnPropertyChanged(nameof(SelectedSequenceType));
                    OnPropertyChanged(nameof(FormatDescriptionAsString));
                }
            }
        }

        /// <summary>
        /// The three cases work as follows. Adaptive always sets padding to false. A non-adaptive
        /// type with forced padding sets it back to the value saved at construction. A non-adaptive
        /// type without forced padding keeps the user's choice. For example, if the server forces
        /// padding on, Adaptive turns it off, and Sequential turns it on again.
        /// </summary>
        private void UpdatePaddingBasedOnSequenceType()
        {
            OptionBase.FollowServerType followServer = GetFollowServer(Options.OptionId.MergeVideoFormatIncludePadding);
            if (SelectedSequenceType.SequenceType == SequenceType.Adaptive)
            {
                // Goes through the AddPadding setter, so the view and the summary are notified
                // only when the value actually changes.
                AddPadding = false;
            }
            else if (followServer == OptionBase.FollowServerType.Forced)
            {
                AddPadding = _addPaddingOptionFromServer;
            }
        }

        /// <summary>
        /// Each option class pairs a localized label with an enum value and returns the label from
        /// ToString, so a bound list shows readable text without a display-member setting.
        /// </summary>
        internal class CRFPresetOption
        {
            public string DisplayName { get; set; }

            public CRFPreset CRFPreset { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        internal class ResolutionOption
        {
            public string DisplayName { get; set; }

            public Resolutions Resolution { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        internal class MergedMediaOutputTypeOption
        {
            public string DisplayName { get; set; }

            public MergedMediaOutputType MergedOutputType { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        internal class FpsOption
        {
            public string DisplayName { get; set; }

            public FramesPerSecond Fps { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        internal class FormatOption
        {
            public string DisplayName { get; set; }

            public MergedMediaFormat Format { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Pairs a label with an output type in the same way as MergedMediaOutputTypeOption, but
        /// stores the type under the name Type.
        /// </summary>
        internal class OutputTypeOption
        {
            public string DisplayName { get; set; }

            public MergedMediaOutputType Type { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// The SequenceType value stored here is compared with the model by SelectedSequenceType
        /// and by the padding rules.
        /// </summary>
        internal class SequenceTypeOption
        {
            public string DisplayName { get; set; }

            public SequenceType SequenceType { get; set; }

            public override string ToString()
            {
                return DisplayName;
            }
        }
    }
}
