using System;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using Strings = VideoOS.RemoteClient.Application.UI.Export.Formats.resources.Strings;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Utilities.AviManager;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Common.SharedComponent;
using VideoOS.RemoteClient.Application.Helpers;
using VideoOS.UI.Common.Data;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    internal class VideoClipExportFormatViewModel : FormatViewModelBase
    {
        private readonly DelegateCommand _codecConfigurationCommand;
        private readonly DelegateCommand _videoTextsCommand;

        private AviCodecViewModel _aviCodecViewModel;
        private AviCodecHelper _aviCodecHelper;

        private List<AVIFormat> _aviFormats;

        private List<OutputType> _outputTypes;

        private bool _changingSelectedOutputTypeIsAllowed;

        public VideoClipExportFormatViewModel(IDialogController dialogController, ExportViewModel exportViewModel, Controllers.ControllerManager.IControllerManager controllerManager) : base(dialogController, Strings.AVITitle, exportViewModel, controllerManager, exportViewModel.VideoClipFormatData.IncludeFormat, "Media player format")
        {
            _aviCodecHelper = new AviCodecHelper();
            _codecConfigurationCommand = new DelegateCommand(_ => LaunchCodecConfiguration());
            _videoTextsCommand = new DelegateCommand(_ => LaunchVideoTexts());

            BuildDefinedFormats();
            // This must run after BuildDefinedFormats, because it reads SelectedFormat, which
            // walks _aviFormats and would fail while that list is still null.
            UpdateChangingSelectedOutputTypeIsAllowed();
        }

        internal override Data.Export.FormatDataBase Model
        {
            get { return Export.VideoClipFormatData; }
        }

        /// <summary>
        /// Command to launch the codec configuration window.
        /// </summary>
        public ICommand CodecConfigurationCommand
        {
            get { return _codecConfigurationCommand; }
        }

        /// <summary>
        /// Command to launch the video texts configuration window.
        /// </summary>
        public ICommand VideoTextsCommand
        {
            get { return _videoTextsCommand; }
        }

        /// <summary>
        /// If true the format should be included in the exported result
        /// </summary>
        public override bool IsIncluded
        {
            get { return base.IsIncluded; }
            // Writes through to the export data as well as the base, so the include flag survives
            // when this view model is rebuilt from the export data.
            set { base.IsIncluded = Export.VideoClipFormatData.IncludeFormat = value; }
        }

        #region AVI Format Properties

        /// <summary>
        /// true if it is allowed to change what CheckBox AddTimeStamp shows. It will be false if the option is forced by server.
        /// </summary>
        public bool ChangingIsAllowedAddTimeStamp
        {
            get
            {
                OptionBase.FollowServerType tmp = GetFollowServer(OptionId.VideoClipAddTimestampOption);
                // Any follow-server type other than Forced allows changes.
                return ((tmp == OptionBase.FollowServerType.Forced)) ? false : true;
            }            
        }

        /// <summary>
        /// True if the format should contain timestamps
        /// </summary>
        public bool AddTimeStamp
        {
            get { return Export.VideoClipFormatData.AddTimeStamp; }
            set
            {
                // The size estimate is invalidated only when SetProperty reports a change.
                if (SetProperty(() => AddTimeStamp, val => Export.VideoClipFormatData.AddTimeStamp = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
            }
        }
        
        /// <summary>
        /// true if it is allowed to change what CheckBox ReducedFrameRate shows. It will be false if the option is forced by server.
        /// </summary>
        public bool ChangingFullFrameRateIsAllowed
        {
            get
            {
                OptionBase.FollowServerType tmp = GetFollowServer(OptionId.VideoClipFullFrameRateOption);
                // Any follow-server type other than Forced allows changes.
                return ((tmp == OptionBase.FollowServerType.Forced)) ? false : true;
            }
        }

        /// <summary>
        /// True if the format should use a reduced frame rate
        /// </summary>
        public bool ReducedFrameRate
        {
            get { return Export.VideoClipFormatData.ReducedFrameRate; }
            set
            {
                // The size estimate is invalidated only when SetProperty reports a change.
                if (SetProperty(() => ReducedFrameRate, val => Export.VideoClipFormatData.ReducedFrameRate = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
            }
        }

        /// <summary>
        /// Builds a collection of SlideViewModel objects for presentation slides that are supposed to be run before the video clip selection.
        /// </summary>
        /// <returns>A Collection of the available pre SlideViewModel objects.</returns>
        public Collection<SlideViewModel> BuildPreSlideViewModels()
        {
            return BuildSlideViewModels(Export.VideoClipFormatData.PreSlides);
        }

        /// <summary>
        /// Builds a collection of SlideViewModel objects for presentation slides that are supposed to be run after the video clip selection.
        /// </summary>
        /// <returns>A Collection of the available post SlideViewModel objects.</returns>
        public Collection<SlideViewModel> BuildPostSlideViewModels()
        {
            return BuildSlideViewModels(Export.VideoClipFormatData.PostSlides);
        }

        /// <summary>
        /// true if it is allowed to change what the combobox selected video clip format shows. It will be false if the option is forced by server.
        /// </summary>
        public bool ChangingSelectedFormatIsAllowed
        {
            get
            {
                OptionBase.FollowServerType tmp = GetFollowServer(OptionId.VideoClipFormatOption);
                // Any follow-server type other than Forced allows changes.
                return ((tmp == OptionBase.FollowServerType.Forced)) ? false : true;
            }
        }

        /// <summary>
        /// Gets and sets the AVIFormat object matching the selected video clip format.
        /// </summary>
        public AVIFormat SelectedFormat
        {
            get
            {
                foreach (AVIFormat item in _aviFormats)
                {
                    // Returns the first entry whose Format equals the stored format. When the
                    // stored value matches no entry, the result is null.
                    if (item.Format == Export.VideoClipFormatData.SelectedFormat)
                    {
                        return item;
                    }
                }

                return null;
            }
            set
            {
                // Nothing is raised when the same format is chosen again, so the size estimate is
                // not recomputed for an unchanged selection.
                if (Export.VideoClipFormatData.SelectedFormat != value.Format)
                {
                    Export.VideoClipFormatData.SelectedFormat = value.Format;
                    OnPropertyChanged("SelectedFormat");
                    OnSizeEstimationInvalidated();
                    // Changing to or from audio only changes whether the output type may be
                    // edited, so the flag is recomputed after every format change.
                    UpdateChangingSelectedOutputTypeIsAllowed();
                }
            }
        }

        /// <summary>
        /// Gets all AVIFormat objects representing the available video clip formats.
        /// </summary>
        public List<AVIFormat> DefinedFormats
        {
            get { return _aviFormats; }
        }

        /// <summary>
        /// true if it is allowed to change what the combobox selected output type shows. It will be false if the option is forced by server, and if the SelectedFormat is audio only.
        /// </summary>
        public bool ChangingSelectedOutputTypeIsAllowed
        {
            get { return _changingSelectedOutputTypeIsAllowed; }
            set { SetProperty(ref _changingSelectedOutputTypeIsAllowed, value, "ChangingSelectedOutputTypeIsAllowed"); }
        }

        /// <summary>
        /// Gets and sets the OutputType object matching the selected output types.
        /// </summary>
        public OutputType SelectedOutputType
        {
            get
            {
                // Every link up to ServerConfiguration must be present. If any link is null, no
                // output type is returned and the combobox shows no selection.
                if ((Application.ControllerManager != null) && (Application.ControllerManager.ApplicationController != null) && (Application.ControllerManager.ApplicationController.SystemInformation != null) && (Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null))
                {
                    Guid masterId = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                    //Only AVI output when the server has MKV export disabled
                    if ((Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(masterId).MkvExportDisabled) == true)
                    {
                        foreach (OutputType item in _outputTypes)
                        {
                            if (item.Type == Data.Export.VideoClipFormatData.OutputTypes.AVI)
                            {
                                return item;
                            }
                        }
                    }
                    else
                    {
                        foreach (OutputType item in _outputTypes)
                        {
                            if (item.Type == Export.VideoClipFormatData.SelectedOutputType)
                            {
                                return item;
                            }
                        }
                    }
                }
                    return null;
                    
            }
            set
            {
                // Nothing is raised when the same output type is chosen again.
                if (Export.VideoClipFormatData.SelectedOutputType != value.Type)
                {
                    Export.VideoClipFormatData.SelectedOutputType = value.Type;
                    OnPropertyChanged("SelectedOutputType");
                    OnSizeEstimationInvalidated();
                }
            }
        }

        /// <summary>
        /// Gets the VideoClipFormatOutputType visibility available video formats.
        /// </summary>
        public static Visibility FormatVisibility
        {
            get
            {
                if ((Application.ControllerManager != null) && (Application.ControllerManager.ApplicationController != null) && (Application.ControllerManager.ApplicationController.SystemInformation != null) && (Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null))
                {
                    Guid masterId = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                    // The output type selector is shown only when the server configuration can be
                    // read and the master server allows MKV. In every other case it is collapsed.
                    if ((Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(masterId).MkvExportDisabled) == false)
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets all OutputType objects representing the available output types.
        /// </summary>
        public List<OutputType> DefinedOutputTypes
        {
            get { return _outputTypes; }
        }

        /// <summary>
        /// Gets and sets the currently selected codec. If no particular codec is selected, the preferred codec will be used.
        /// </summary>
        public AviCodecViewModel SelectedCodecViewModel
        {
            get
            {
                // The codec is resolved lazily on first read and then cached. Later changes to the
                // stored codec are not picked up here unless the setter is used.
                if (_aviCodecViewModel == null)
                {
                    if (Export.VideoClipFormatData.SelectedCodec != null)
                    {
                        _aviCodecViewModel = _aviCodecHelper.GetCodecByName(Export.VideoClipFormatData.SelectedCodec.Name, Export.VideoClipFormatData.SelectedCodec.ConfigurationData);
                    }

                    // Falls back to the preferred codec when none was saved or when GetCodecByName
                    // returns null for the saved name.
                    if (_aviCodecViewModel == null)
                    {
                        _aviCodecViewModel = _aviCodecHelper.PreferredCodec;
                    }
                    // This stores the codec that was resolved, either the saved one or the
                    // preferred one, so the export data names the codec actually in use.
                    // _aviCodecViewModel is already set at this point, so SaveSelectedCodec
                    // reading SelectedCodecViewModel gets the cached value and does not enter this
                    // branch again.
                    SaveSelectedCodec();
                }

                return _aviCodecViewModel;
            }
            set
            {
                if (SetProperty(ref _aviCodecViewModel, value, "SelectedCodecViewModel"))
                {
                    SaveSelectedCodec();
                }
            }
        }

        /// <summary>
        /// Gets all AVI codecs found on the system.
        /// </summary>
        public ReadOnlyCollection<AviCodecViewModel> AllCodecs
        {
            get
            {
                return _aviCodecHelper.AllCodecs;
            }
        }

        /// <summary>
        /// The edit mode for the video text slides, based on the option.
        /// </summary>
        public EditMode SlideEditMode
        {
            get
            {
                // The slides option gives the starting edit mode, with Optional as the default. A
                // forced visibility option then overrides it to ReadOnly.
                EditMode slideMode = ConvertOptionRequiredToEditMode(OptionId.VideoClipSlidesEnabledOption, EditMode.Optional);
               
                OptionBase.FollowServerType tmp = GetFollowServer(OptionId.VideoClipSlidesVisibilityOption);
                // Forcing the visibility option makes the slides read-only whatever the enabled
                // option says.
                if (tmp == OptionBase.FollowServerType.Forced)
                    slideMode = EditMode.ReadOnly;

                return slideMode;
            }
        }

        /// <summary>
        /// Gets the visibility of the VideoText button for VideoClipSlidesEnabledOption
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "Binding cannot be read from statics members")]
        public Visibility VideoTextsVisibility
        {
            get
            {
                EnumOption option = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.VideoClipSlidesEnabledOption) as EnumOption;

                if (option != null)
                {
                    // The option value is read as OptionRequired. Only NotRequired hides the
                    // button, and a missing option leaves it visible.
                    OptionRequired optionRequired = (OptionRequired)option.Value;
                    if (optionRequired == OptionRequired.NotRequired)
                        return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the visibility of the AVI CodecProperties button for VideoClipAviCodecPropertiesOption
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "Binding cannot be read from statics members")]
        public Visibility AVICodecPropertiesButtonVisibility
        {
            get
            {
                EnumOption option = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.VideoClipAviCodecPropertiesOption) as EnumOption;

                if (option != null)
                {
                    // The option value is read as OptionAvailable. Only Unavailable hides the
                    // button, and a missing option leaves it visible.
                    OptionAvailable optionRequired = (OptionAvailable)option.Value;
                    if (optionRequired == OptionAvailable.Unavailable)
                        return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Writes the current codec's name and configuration into the export data, and invalidates
        /// the size estimate only when something differs. When no codec has been stored yet, a new
        /// AviCodecData is created and filled.
        /// </summary>
        internal void SaveSelectedCodec()
        {

            if (Export.VideoClipFormatData.SelectedCodec == null)
            {
                Export.VideoClipFormatData.SelectedCodec = new AviCodecData();
                Export.VideoClipFormatData.SelectedCodec.ConfigurationData = SelectedCodecViewModel.ConfigurationData;
                Export.VideoClipFormatData.SelectedCodec.Name = SelectedCodecViewModel.Name;
                OnSizeEstimationInvalidated();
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

        #region Private methods

        /// <summary>
        /// Builds a defined formats collection of AVIFormat objects for media player.
        /// </summary>
        private void BuildDefinedFormats()
        {
            // The order of entries here is the order shown in the format combobox.
            _aviFormats = new List<AVIFormat>();
            _aviFormats.Add(new AVIFormat
            {
                DisplayName = Strings.AVIImages,
                Format = VideoClipFormatData.Format.VideoOnly
            });
            _aviFormats.Add(new AVIFormat
            {
                DisplayName = Strings.AVIAudio,
                Format = VideoClipFormatData.Format.AudioOnly
            });
            _aviFormats.Add(new AVIFormat
            {
                DisplayName = Strings.AVIAudioAndImages,
                Format = VideoClipFormatData.Format.VideoAudio
            });

            //Builds outputtype collection
            _outputTypes = new List<OutputType>();            
            // AVI is listed first, and it is also the entry SelectedOutputType returns when MKV
            // export is disabled.
            _outputTypes.Add(new OutputType
            {
                DisplayName = Strings.AVIFormat,
                Type = VideoClipFormatData.OutputTypes.AVI
            });
            
            _outputTypes.Add(new OutputType
            {
                DisplayName = Strings.MKVFormat,
                Type = VideoClipFormatData.OutputTypes.MKV                
            });
        }

        /// <summary>
        /// Creates new SlideViewModel objects for all presentation slides, but marks them as read-only if read-only mode is enabled.
        /// </summary>
        /// <param name="slideModels">A collection of VideoOS.UI.Common.WPF.VideoText.SlideData to build view models of</param>
        /// <returns>A new collection of SlideViewModel objects</returns>
        private Collection<SlideViewModel> BuildSlideViewModels(ICollection<SlideData> slideModels)
        {
            // The mode is read once so that every slide in one build shares the same read-only
            // state.
            EditMode mode = SlideEditMode;
            Collection<SlideViewModel> result = new Collection<SlideViewModel>();
            foreach (SlideData model in slideModels)
            {
                // Each slide is cloned, so edits in the dialog do not touch the export data. They
                // are copied back only when the dialog is confirmed.
                SlideViewModel temp = new SlideViewModel(model.Clone() as SlideData);
                temp.IsReadOnly = (mode == EditMode.ReadOnly);
                result.Add(temp);
            }

            return result;
        }

        /// <summary>
        /// Checks if the user is allowed to change the currently selected output type
        /// </summary>
        private void UpdateChangingSelectedOutputTypeIsAllowed()
        {
            OptionBase.FollowServerType tmp = GetFollowServer(OptionId.VideoClipOutputTypeOption);
            AVIFormat tmpSelectedFormat = SelectedFormat;
            bool selectedFormatIsAudioOnly = false;
            if (tmpSelectedFormat != null)
                selectedFormatIsAudioOnly = tmpSelectedFormat.Format == VideoClipFormatData.Format.AudioOnly;
            // Output type is locked when the server forces it or when the format is audio only.
            // With no matching format, the audio-only test stays false.
            ChangingSelectedOutputTypeIsAllowed = (tmp != OptionBase.FollowServerType.Forced) && !selectedFormatIsAudioOnly;
        }

        /// <summary>
        /// Launches the video texts dialog.
        /// </summary>
        private void LaunchVideoTexts()
        {
            var preViewModels = BuildPreSlideViewModels();
            var postViewModels = BuildPostSlideViewModels();
            // The same edit mode that marked each slide read-only also puts the whole dialog into
            // read-only mode.
            bool readOnlyMode = SlideEditMode == EditMode.ReadOnly;
            VideoTextWindow videoTextDialog = new VideoTextWindow(preViewModels, postViewModels, readOnlyMode);
           
            videoTextDialog.Owner = null;
            videoTextDialog.Icon = OemResourceController.Instance.ApplicationIcon;
          
            videoTextDialog.HelpButtonVisible = ApplicationController.IsHelpAvailable;
            videoTextDialog.HelpButtonClickedEvent += window_HelpButtonClickedEvent;
           
            Application.ControllerManager.ThemeController.AddWpfControl(videoTextDialog, true);
            if (videoTextDialog.ShowDialog() == true)
            {
                // The stored slide lists are cleared and refilled from the dialog. Slides removed
                // in the dialog therefore disappear from the export, and the order shown in the
                // dialog is kept.
                Export.VideoClipFormatData.PreSlides.Clear();
                foreach (var item in videoTextDialog.PreSlides)
                    Export.VideoClipFormatData.PreSlides.Add(item.SlideData);

                Export.VideoClipFormatData.PostSlides.Clear();
                foreach (var item in videoTextDialog.PostSlides)
                    Export.VideoClipFormatData.PostSlides.Add(item.SlideData);

                // Slide changes alter the export contents, so the size estimate is refreshed after
                // the dialog is confirmed.
                OnSizeEstimationInvalidated();
            }
            // The handler is detached once the modal dialog has closed, so the closed window keeps
            // no reference to this view model.
            videoTextDialog.HelpButtonClickedEvent -= window_HelpButtonClickedEvent;         
        }

        private void window_HelpButtonClickedEvent(object sender, EventArgs e)
        {
            ApplicationController.ShowHelp(21, null);
        }

        /// <summary>
        /// Launching the AVI Codec Displayprocess
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Keeping the original logic")]
        private void LaunchCodecConfiguration()
        {
            try
            {
                // The handle of the active window is passed to ShowConfigDialog.
                IntPtr mwHandle = DialogController.GetWindowContextFromActiveWindow().WindowHandle;

                AviCodecViewModel temp = SelectedCodecViewModel;
                // ShowConfigDialog receives the current configuration and returns the
                // configuration to keep. The result is written onto the view model first and then
                // persisted by SaveSelectedCodec.
                temp.ConfigurationData = AviManager.ShowConfigDialog(temp.FourCC, mwHandle, temp.ConfigurationData);  
                SaveSelectedCodec();
            }  
            catch (Exception)
            {
            }
        }
        #endregion Private methods
    }

    /// <summary>
    /// Class to hold the defined AVI formats. This class is used as datacontext for comboboxes.
    /// </summary>
    internal class AVIFormat
    {
        /// <summary>
        /// Text displayed to user
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// pdvf format
        /// </summary>
        public VideoClipFormatData.Format Format { get; set; }

        /// <summary>
        /// Default display text.
        /// </summary>
        /// <returns>The DisplayName</returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }
    /// <summary>
    /// Class to hold the defined OutputType formats. This class is used as datacontext for comboboxes.
    /// </summary>
    internal class OutputType
    {
        /// <summary>
        /// Text displayed to user
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// output type
        /// </summary>
        public VideoClipFormatData.OutputTypes Type { get; set; }

        /// <summary>
        /// Default display text.
        /// </summary>
        /// <returns>The DisplayName</returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
