/*
 * Backs the video clip export settings. Each bindable property reads or writes
 * Export.VideoClipFormatData, and changes that affect the output raise a size-estimate
 * invalidation and a FormatDescriptionAsString change so the summary text refreshes. Option
 * lookups decide what may be edited: a follow-server value of Forced locks a choice, and the
 * master server's MkvExportDisabled flag hides the output type and pins it to AVI. The codec is
 * resolved lazily from the saved codec name, or from the helper's preferred codec, and copied back
 * into the model by SaveSelectedCodec. Video texts are edited on cloned slides in a modal window
 * and written back only when that window returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Avi;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.Controllers;
using FollowServerType = VideoOS.RemoteClient.Application.Data.Options.OptionBase.FollowServerType;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    internal class VideoClipExportFormatViewModel : FormatViewModelBase
    {
        private readonly DelegateCommand _codecConfigurationCommand;
        private readonly DelegateCommand _videoTextsCommand;

        /// <summary>
        /// Lazily resolved codec choice. A null value makes the SelectedCodecViewModel getter
        /// resolve it again and save it to the model.
        /// </summary>
        private AviCodecViewModel _aviCodecViewModel;

        private readonly AviCodecHelper _aviCodecHelper;

        private List<AVIFormat> _aviFormats;
        private List<OutputType> _outputTypes;

        /// <summary>
        /// Cached result of UpdateChangingSelectedOutputTypeIsAllowed. It is recomputed only at
        /// construction and when SelectedFormat changes.
        /// </summary>
        private bool _changingSelectedOutputTypeIsAllowed;

        public VideoClipExportFormatViewModel(IDialogController dialogController, ExportDataViewModel exportDataViewModel, IControllerManager controllerManager)
            : base(dialogController, Strings.MediaFormatTitle, exportDataViewModel, controllerManager, exportDataViewModel.VideoClipFormatIncludedAndAvailable, "Media player format")
        {
            _aviCodecHelper = new AviCodecHelper();

            _codecConfigurationCommand = new DelegateCommand(_ => LaunchCodecConfiguration());
            _videoTextsCommand = new DelegateCommand(_ => LaunchVideoTexts());

            // Must run first, because the codec and output-type steps below read SelectedFormat,
            // which searches _aviFormats.
            BuildDefinedFormats();
            if (_aviCodecViewModel == null)
            {
                // Restores the codec saved in the model, falling back to the preferred codec, then
                // writes the result back so the model always holds a codec after construction.
                SetSelectedCodecViewModelOrDefault();

                SaveSelectedCodec();
            }

            UpdateChangingSelectedOutputTypeIsAllowed();
        }

        internal override FormatDataBase Model => Export.VideoClipFormatData;

        #region Exposed to UI, actions

        public ICommand CodecConfigurationCommand => _codecConfigurationCommand;

        public ICommand VideoTextsCommand => _videoTextsCommand;

        #endregion

        #region Exposed to UI, binding (data)

        public override bool IsIncluded
        {
            get => base.IsIncluded;
            // Writes the same value to the base flag and to the model's IncludeFormat, keeping the
            // two in step.
            set
            {
                base.IsIncluded = Export.VideoClipFormatData.IncludeFormat = value;
                OnPropertyChanged("FormatDescriptionAsString");
            }
        }

        public bool ChangingIsAllowedAddTimeStamp
        {
            get
            {
                // Returns false only when the timestamp option's follow-server value is Forced;
                // any other value leaves the checkbox editable.
                FollowServerType followServer = GetFollowServer(OptionId.VideoClipAddTimestampOption);
                return (followServer != FollowServerType.Forced);
            }
        }

        public bool AddTimeStamp
        {
            get => Export.VideoClipFormatData.AddTimeStamp;
            set
            {
                // The size estimate is invalidated only when SetProperty reports a change, but the
                // description change is raised on every set.
                if (SetProperty(() => AddTimeStamp, val => Export.VideoClipFormatData.AddTimeStamp = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
                OnPropertyChanged("FormatDescriptionAsString");
            }
        }

        public bool ChangingFullFrameRateIsAllowed
        {
            get
            {
                FollowServerType followServer = GetFollowServer(OptionId.VideoClipFullFrameRateOption);
                return (followServer != FollowServerType.Forced);
            }
        }

        public bool ReducedFrameRate
        {
            get => Export.VideoClipFormatData.ReducedFrameRate;
            set
            {
                if (SetProperty(() => ReducedFrameRate, val => Export.VideoClipFormatData.ReducedFrameRate = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
                OnPropertyChanged("FormatDescriptionAsString");
            }
        }

        public System.Collections.ObjectModel.Collection<SlideViewModel> BuildPreSlideViewModels()
        {
            return BuildSlideViewModels(Export.VideoClipFormatData.PreSlides);
        }

        public System.Collections.ObjectModel.Collection<SlideViewModel> BuildPostSlideViewModels()
        {
            return BuildSlideViewModels(Export.VideoClipFormatData.PostSlides);
        }

        public bool ChangingSelectedFormatIsAllowed
        {
            get
            {
                var followServer = GetFollowServer(OptionId.VideoClipFormatOption);
                return (followServer != FollowServerType.Forced);
            }
        }

        public AVIFormat SelectedFormat
        {
            get
            {
                // Linear search over the three entries built by BuildDefinedFormats. A model value
                // with no matching entry yields null.
                foreach (var item in _aviFormats)
                {
                    if (item.Format == Export.VideoClipFormatData.SelectedFormat)
                    {
                        return item;
                    }
                }
                return null;
            }
            set
            {
                // Setting the value the model already holds does nothing, so no change
                // notifications or size invalidation are raised.
                if (Export.VideoClipFormatData.SelectedFormat != value.Format)
                {
                    Export.VideoClipFormatData.SelectedFormat = value.Format;
                    OnPropertyChanged("SelectedFormat");
                    OnSizeEstimationInvalidated();
                    // Switching to or from AudioOnly changes whether an output type can be chosen,
                    // so that flag is recomputed here.
                    UpdateChangingSelectedOutputTypeIsAllowed();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }

        public List<AVIFormat> DefinedFormats => _aviFormats;

        public bool ChangingSelectedOutputTypeIsAllowed
        {
            get => _changingSelectedOutputTypeIsAllowed;
            set => SetProperty(ref _changingSelectedOutputTypeIsAllowed, value, "ChangingSelectedOutputTypeIsAllowed");
        }

        public OutputType SelectedOutputType
        {
            get
            {
                // Without a loaded server configuration there is nothing to read MkvExportDisabled
                // from, so no output type is reported.
                if (Application.Application.ControllerManager?.ApplicationController?.SystemInformation?.ServerConfiguration is null)
                {
                    return null;
                }

                var masterServerId = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                // When the master server disables MKV export, the AVI entry is returned whatever
                // the model stores. The stored SelectedOutputType may therefore differ from what
                // this getter reports.
                if (Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(masterServerId).MkvExportDisabled)
                {
                    foreach (var item in _outputTypes)
                    {
                        if (item.Type == VideoClipFormatData.OutputTypes.AVI)
                        {
                            return item;
                        }
                    }
                }
                else
                {
                    foreach (var item in _outputTypes)
                    {
                        if (item.Type == Export.VideoClipFormatData.SelectedOutputType)
                        {
                            return item;
                        }
                    }
                }

                return null;
            }
            set
            {
                // Compares against the model's stored type, not the getter's result, so choosing
                // AVI while MKV is disabled still writes AVI into the model.
                if (Export.VideoClipFormatData.SelectedOutputType != value.Type)
                {
                    Export.VideoClipFormatData.SelectedOutputType = value.Type;
                    OnPropertyChanged("SelectedOutputType");
                    OnSizeEstimationInvalidated();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }


        /// <summary>
        /// Static, so it can be read without an instance. It is Collapsed both when no server
        /// configuration is loaded and when the master server disables MKV export.
        /// </summary>
        public static Visibility FormatVisibility
        {
            get
            {
                if (Application.Application.ControllerManager?.ApplicationController?.SystemInformation?.ServerConfiguration is null)
                {
                    return Visibility.Collapsed;
                }
                var masterServerId = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                var serverOptions = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(masterServerId);

                return serverOptions.MkvExportDisabled ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public List<OutputType> DefinedOutputTypes => _outputTypes;

        public AviCodecViewModel SelectedCodecViewModel
        {
            get
            {
                // Lazy path: the first read resolves the codec and saves it to the model before
                // returning, so callers get the saved codec or the preferred one rather than null.
                if (_aviCodecViewModel == null)
                {
                    SetSelectedCodecViewModelOrDefault();
                    SaveSelectedCodec();
                }
                return _aviCodecViewModel;
            }
            set
            {
                // Only a real change copies the new codec's name and configuration into the model
                // and refreshes the description.
                if (SetProperty(ref _aviCodecViewModel, value, "SelectedCodecViewModel"))
                {
                    SaveSelectedCodec();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<AviCodecViewModel> AllCodecs => _aviCodecHelper.AllCodecs;

        public EditMode SlideEditMode
        {
            get
            {
                // The edit mode starts from the slides-enabled option, with Optional passed as the
                // fallback. A Forced follow-server value on the slides-visibility option then
                // overrides it to ReadOnly.
                EditMode editMode = ConvertOptionRequiredToEditMode(OptionId.VideoClipSlidesEnabledOption, EditMode.Optional);

                FollowServerType followServer = GetFollowServer(OptionId.VideoClipSlidesVisibilityOption);
                if (followServer == FollowServerType.Forced)
                {
                    editMode = EditMode.ReadOnly;
                }

                return editMode;
            }
        }

        public Visibility VideoTextsVisibility
        {
            get
            {
                // Hides the video text button only when the slides-enabled option is an EnumOption
                // whose value is Required. A missing option or another option type leaves the
                // button visible.
                if (Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.VideoClipSlidesEnabledOption) is EnumOption advancedVideoTextsOverride && (OptionRequired)advancedVideoTextsOverride.Value == OptionRequired.Required)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public Visibility AVICodecPropertiesButtonVisibility
        {
            get
            {
                // Hides the codec properties button only when that option is an EnumOption whose
                // value is Unavailable.
                if (Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.VideoClipAviCodecPropertiesOption) is EnumOption autoCodecOption && (OptionAvailable)autoCodecOption.Value == OptionAvailable.Unavailable)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public override string FormatDescriptionAsString
        {
            get
            {
                // Collects parts in a fixed order: format, codec, output type, reduced frame rate,
                // timestamp, video texts. It joins them with ", " and uses "-" when none apply.
                // For example, VideoAudio with codec "X", AVI and ReducedFrameRate on gives the
                // audio-and-images text, "X", the AVI display name and the reduced frame rate
                // text.
                var properties = new List<string>();

                if (SelectedFormat != null && !string.IsNullOrEmpty(SelectedFormat.DisplayName))
                {
                    switch (SelectedFormat.Format)
                    {
                        case VideoClipFormatData.Format.VideoOnly:
                        {
                            // Video only, no audio
                            properties.Add(Strings.ExportFormatDescription_VideoClipFormat_AVIImages);
                        }
                            break;
                        case VideoClipFormatData.Format.AudioOnly:
                        {
                            // Sound only, no images.
                            properties.Add(Strings.ExportFormatDescription_VideoClipFormat_AVIAudio);
                        }
                            break;
                        case VideoClipFormatData.Format.VideoAudio:
                        {
                            // Both sound and images.
                            properties.Add(Strings.ExportFormatDescription_VideoClipFormat_AVIAudioAndImages);
                        }
                            break;
                    }
                }

                if (Export.VideoClipFormatData.SelectedCodec != null && !string.IsNullOrEmpty(Export.VideoClipFormatData.SelectedCodec.Name))
                {
                    // The codec name appears only for non-MKV output and non-audio formats. An MKV
                    // clip with VideoOnly therefore lists the format and output type but no codec.
                    if (SelectedOutputType?.Type != VideoClipFormatData.OutputTypes.MKV && SelectedFormat.Format != VideoClipFormatData.Format.AudioOnly)
                    {
                        properties.Add(Export.VideoClipFormatData.SelectedCodec.Name);
                    }
                }

                // The output type name is shown for both AVI and MKV but is skipped for AudioOnly,
                // matching the output type choice being disabled for that format.
                if (SelectedOutputType != null && !string.IsNullOrEmpty(SelectedOutputType.DisplayName) && SelectedFormat.Format != VideoClipFormatData.Format.AudioOnly)
                {
                    properties.Add(SelectedOutputType.DisplayName);
                }

                if (ReducedFrameRate && SelectedFormat.Format != VideoClipFormatData.Format.AudioOnly)
                {
                    if (SelectedOutputType?.Type != VideoClipFormatData.OutputTypes.MKV)
                    {
                        properties.Add(Strings.ExportFormatDescription_VideoClipFormat_ReducedFrameRate);
                    }
                }

                if (AddTimeStamp && SelectedFormat.Format != VideoClipFormatData.Format.AudioOnly)
                {
                    if (SelectedOutputType?.Type != VideoClipFormatData.OutputTypes.MKV)
                    {
                        properties.Add(Strings.ExportFormatDescription_VideoClipFormat_AddTimestamp);
                    }
                }

                // Pre-slides and post-slides are summarised as a single video texts entry,
                // whatever the format or output type.
                if (Export.VideoClipFormatData.PreSlides.Any() || Export.VideoClipFormatData.PostSlides.Any())
                {
                    properties.Add(Strings.ExportFormatDescription_VideoClipFormat_VideoTexts);
                }

                if (properties.Count == 0)
                {
                    properties.Add("-");
                }

                return string.Join(", ", properties);
            }
        }
        #endregion

        #region Internal
        internal void SaveSelectedCodec()
        {
            // First save: a new AviCodecData is created and filled from SelectedCodecViewModel.
            // Reading that property can itself resolve the codec, so the model always ends up
            // holding a name and configuration.
            if (Export.VideoClipFormatData.SelectedCodec == null)
            {
                // Not saved so far

                Export.VideoClipFormatData.SelectedCodec = new AviCodecData();
                Export.VideoClipFormatData.SelectedCodec.ConfigurationData = SelectedCodecViewModel.ConfigurationData;
                Export.VideoClipFormatData.SelectedCodec.Name = SelectedCodecViewModel.Name;

                OnSizeEstimationInvalidated();
                OnPropertyChanged("FormatDescriptionAsString");
            }
            else if (!object.Equals(Export.VideoClipFormatData.SelectedCodec.ConfigurationData, SelectedCodecViewModel.ConfigurationData) ||
                !Export.VideoClipFormatData.SelectedCodec.Name.Equals(SelectedCodecViewModel.Name))
            {
                Export.VideoClipFormatData.SelectedCodec.ConfigurationData = SelectedCodecViewModel.ConfigurationData;
                Export.VideoClipFormatData.SelectedCodec.Name = SelectedCodecViewModel.Name;

                OnSizeEstimationInvalidated();
            }
        }
        #endregion

        #region Private
        private void SetSelectedCodecViewModelOrDefault()
        {
            if (Export.VideoClipFormatData.SelectedCodec != null)
            {
                // Looks up the saved codec by name, passing the saved configuration along. A null
                // result leads to the preferred-codec fallback below.
                _aviCodecViewModel = _aviCodecHelper.GetCodecByName(Export.VideoClipFormatData.SelectedCodec.Name, Export.VideoClipFormatData.SelectedCodec.ConfigurationData);
            }

            if (_aviCodecViewModel == null)
            {
                _aviCodecViewModel = _aviCodecHelper.PreferredCodec;
            }
        }

        private void BuildDefinedFormats()
        {
            // Fixed lists of three formats and two output types. SelectedFormat and
            // SelectedOutputType map the model's enum values back to these instances, so the bound
            // selections are entries from these lists.
            _aviFormats = new List<AVIFormat>
                                  {
                                       new AVIFormat {DisplayName = Strings.AVIAudioAndImages, Format = VideoClipFormatData.Format.VideoAudio},
                                       new AVIFormat {DisplayName = Strings.AVIImages, Format = VideoClipFormatData.Format.VideoOnly},
                                       new AVIFormat {DisplayName = Strings.AVIAudio, Format = VideoClipFormatData.Format.AudioOnly}
                                  };

            _outputTypes = new List<OutputType>
            {
                new OutputType { DisplayName = Strings.AVIFormat, Type = VideoClipFormatData.OutputTypes.AVI },
                new OutputType { DisplayName = Strings.MKVFormat, Type = VideoClipFormatData.OutputTypes.MKV }
            };
        }

        private System.Collections.ObjectModel.Collection<SlideViewModel> BuildSlideViewModels(System.Collections.Generic.ICollection<SlideData> slideModels)
        {
            // Read once, so every slide built in this call gets the same read-only flag.
            EditMode currentSlideEditMode = SlideEditMode;

            System.Collections.ObjectModel.Collection<SlideViewModel> slideViewModels = new System.Collections.ObjectModel.Collection<SlideViewModel>();
            foreach (var slide in slideModels)
            {
                // Each slide is cloned, so edits made in the video text window do not touch the
                // model until LaunchVideoTexts copies the results back.
                var viewModel = new SlideViewModel(slide.Clone() as SlideData);
                viewModel.IsReadOnly = currentSlideEditMode == EditMode.ReadOnly;

                slideViewModels.Add(viewModel);
            }

            return slideViewModels;
        }

        private void UpdateChangingSelectedOutputTypeIsAllowed()
        {
            FollowServerType followServerOutputType = GetFollowServer(OptionId.VideoClipOutputTypeOption);
            AVIFormat selectedFormat = SelectedFormat;
            bool outputTypeNotAvailableForSelectedFormat = false;
            if (selectedFormat != null)
            {
                // AudioOnly produces no video, so it disables the output type choice. A null
                // format counts as not audio-only.
                outputTypeNotAvailableForSelectedFormat = selectedFormat.Format == VideoClipFormatData.Format.AudioOnly;
            }

            // The output type can be changed only when its option is not Forced and the selected
            // format is not AudioOnly.
            ChangingSelectedOutputTypeIsAllowed = followServerOutputType != FollowServerType.Forced && !outputTypeNotAvailableForSelectedFormat;
        }

        private void LaunchVideoTexts()
        {
            var preSlideViewModels = BuildPreSlideViewModels();
            var postSlideViewModels = BuildPostSlideViewModels();

            var isReadOnly = SlideEditMode == EditMode.ReadOnly;
            // The window view model receives the cloned slides and the same read-only flag that
            // was applied to each slide.
            var videoTextVm = new VideoTextWindowViewModel(preSlideViewModels, postSlideViewModels, isReadOnly);

            var videoTextWindow = new VideoTextWindow
            {
                DataContext = videoTextVm,
                Owner = DialogController.GetWindowFromWindowContext(DialogController.GetWindowContextFromActiveWindow()),
                Icon = OemResourceController.Instance.ApplicationIcon,
                HelpButtonVisible = Application.Controllers.ApplicationController.ApplicationController.IsHelpAvailable
            };

            videoTextWindow.HelpButtonClickedEvent += window_HelpButtonClickedEvent;

            Application.Application.ControllerManager.ThemeController.AddWpfControl(videoTextWindow, true);

            // Only a true dialog result replaces the model's slides; cancelling or closing the
            // window leaves them as they were.
            if (videoTextWindow.ShowDialog().GetValueOrDefault(false))
            {
                // Each list is cleared and refilled from the valid slides only, so a slide the
                // window does not report as valid is dropped from the model.
                Export.VideoClipFormatData.PreSlides.Clear();
                foreach (var vm in videoTextVm.ValidPreSlides)
                {
                    Export.VideoClipFormatData.PreSlides.Add(vm.SlideData);
                }

                Export.VideoClipFormatData.PostSlides.Clear();
                foreach (var vm in videoTextVm.ValidPostSlides)
                {
                    Export.VideoClipFormatData.PostSlides.Add(vm.SlideData);
                }

                OnSizeEstimationInvalidated();

                OnPropertyChanged("FormatDescriptionAsString");
            }

            // The handler is removed once the modal dialog has returned, so the window object
            // keeps no reference to this view model.
            videoTextWindow.HelpButtonClickedEvent -= window_HelpButtonClickedEvent;
        }

        private void window_HelpButtonClickedEvent(object sender, EventArgs e)
        {
            // Opens help with the fixed topic number passed here.
            Application.Controllers.ApplicationController.ApplicationController.ShowHelp(21);
        }

        private void LaunchCodecConfiguration()
        {
            try
            {
                // The active window's handle is passed as the parent of the codec's own
                // configuration dialog.
                var hWnd = DialogController.GetWindowContextFromActiveWindow().WindowHandle;
                AviCodecViewModel vm = SelectedCodecViewModel;
                // The dialog receives the codec's FourCC and current configuration, and its result
                // replaces the view model's configuration. SaveSelectedCodec then copies it to the
                // model when it differs.
                vm.ConfigurationData = AviManager.ShowConfigDialog(vm.FourCC, hWnd, vm.ConfigurationData);
                SaveSelectedCodec();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
