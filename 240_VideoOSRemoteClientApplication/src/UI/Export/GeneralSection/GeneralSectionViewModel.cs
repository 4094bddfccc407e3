/*
 * Backs the general section of the export dialog, working on an ExportViewModel that it shares
 * with the other export views. The constructor wires a camera search whose picks and dropped view
 * items become export lines. It then builds the list of optical recorders and picks a drive.
 * Finally it derives the enabled state of the disc and disk destination controls from server
 * options. Later changes to ExportToOptics and ExportToPath on the shared model update the
 * matching enable flags through weak handlers. Disposing releases the line-details view model it
 * created.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Commands;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Components.Search.TreeNodes;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Users;
using VideoOS.RemoteClient.Application.Entities;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.Search.SearchCriteriaImp;
using VideoOS.RemoteClient.Application.UI.Search.TreeNodes;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Common.Configuration;
using System.Configuration;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Common.SharedComponent.Resources;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection.resources;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class GeneralSectionViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Starting from an empty delegate lets OnSizeEstimationInvalidated raise the event without
        /// checking for null.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = delegate { };

        #region Initialization

        internal GeneralSectionViewModel(
            ISearchManager searchManager,
            ExportViewModel exportData,
            IControllerManager controllerManager,
            IDialogController dialogController)
        {
            _controllerManager = controllerManager;
            _exportData = exportData;

            // The trim button stays off unless the option exists, is an EnumOption, and is set to
            // Available.
            bool enableExportTrimTimeButton = false;
            EnumOption enableExportTrimTimeButtonOption =
                controllerManager.ApplicationController.OptionManager.GetOption(OptionId.EnableExportTrimTimeButton)
                as EnumOption;
            if (enableExportTrimTimeButtonOption != null)
            {
                enableExportTrimTimeButton = enableExportTrimTimeButtonOption.Value == OptionAvailable.Available;
            }
            _exportLineDetails = new ExportLineDetailsViewModel(exportData, dialogController, enableExportTrimTimeButton);
            _cameraSearch = new ExportCameraSearchViewModel(
                searchManager,
                new ExportTreeNodeFactory(controllerManager),
                (addedCameras) => { AddSelectedCameras(addedCameras); });
            _cameraSearch.ViewItemAdded += this.cameraSearch_ViewItemAdded;

            // This must exist before DetectRecorders, which clears and fills it.
            OpticalMediaRecorders = new ObservableCollection<OpticalMediaRecorderViewModel>();

            // These are registered before InitializeDestinationUI, so if the model's setters raise
            // PropertyChanged, the values forced there also run these handlers.
            PropertyChangedEventManager.AddHandler(_exportData, _exportData_ExportToOpticsChanged, ExportToOpticsPropertyName);
            PropertyChangedEventManager.AddHandler(_exportData, _exportData_ExportToPath, ExportToPathPropertyName);

            OpticalRecordingPrerequisitesAreSatisfied = _controllerManager.ApplicationController.OpticalMediaRecorderManager.IsPrerequisitesSatisfied;
            DetectRecorders();
            // Runs after DetectRecorders because it reads HasRecorders, which the detection sets.
            InitializeDestinationUI();

            _browseCommand = new DelegateCommand(_ => { Browse(); });

            // Preselects the first existing export line, if there is one, so the details pane has
            // something to show.
            var first = _exportData.ExportLines.FirstOrDefault();
            if (first != null)
            {
                first.IsSelected = true;
            }
        }

        #endregion

        #region Private static fields

        /// <summary>
        /// Property names are resolved once from expressions. They are used to filter the weak
        /// PropertyChanged subscriptions.
        /// </summary>
        private static readonly string ExportToOpticsPropertyName = Reflection<ExportViewModel>.GetPropertyInfo<bool>(x => x.ExportToOptics).Name;
        private static readonly string ExportToPathPropertyName = Reflection<ExportViewModel>.GetPropertyInfo<bool>(x => x.ExportToPath).Name;

        #endregion Private static fields


        #region Private fields

        private readonly ExportViewModel _exportData;
        private readonly IControllerManager _controllerManager;
        private readonly ExportCameraSearchViewModel _cameraSearch;
        private readonly ExportLineDetailsViewModel _exportLineDetails;

        private bool _opticalRecordingPrerequisitesAreSatisfied;
        private bool _opticalRecorderDropDownIsEnabled;
        private bool _opticalRecorderCheckBoxIsEnabled;
        private bool _exportToPathCheckBoxIsEnabled;
        private bool _isDisposed;

        private readonly DelegateCommand _browseCommand;
        /// <summary>
        /// Starts as true. InitializeDestinationUI and the ExportToPath handler overwrite it.
        /// </summary>
        private bool _changingExportPathIsAllowed = true;
        #endregion Private fields

        #region Private properties

        /// <summary>
        /// True only when detection ran and found at least one real recorder. It stays false when
        /// the recording software prerequisites are missing.
        /// </summary>
        private bool HasRecorders { get; set; }

        #endregion Private properties

        #region Public properties

        public ICommand BrowseCommand { get { return _browseCommand; } }

        public ObservableCollection<OpticalMediaRecorderViewModel> OpticalMediaRecorders { get; }

        public CameraSearchViewModel CameraSearch { get { return _cameraSearch; } }

        public ExportViewModel ExportData { get { return _exportData; } }

        public ExportLineDetailsViewModel ExportLineDetails { get { return _exportLineDetails; } }

        public bool OpticalRecordingPrerequisitesAreSatisfied
        {
            get { return _opticalRecordingPrerequisitesAreSatisfied; }
            set { SetProperty(ref _opticalRecordingPrerequisitesAreSatisfied, value); }
        }

        public bool OpticalRecorderCheckBoxIsEnabled
        {
            get { return _opticalRecorderCheckBoxIsEnabled; }
            set { SetProperty(ref _opticalRecorderCheckBoxIsEnabled, value); }
        }

        public bool OpticalRecorderDropDownIsEnabled
        {
            get { return _opticalRecorderDropDownIsEnabled; }
            set { SetProperty(ref _opticalRecorderDropDownIsEnabled, value); }
        }

        public bool ExportToPathCheckBoxIsEnabled
        {
            get { return _exportToPathCheckBoxIsEnabled; }
            set { SetProperty(ref _exportToPathCheckBoxIsEnabled, value); }
        }

        public bool ChangingExportPathIsAllowed
        {
            get { return _changingExportPathIsAllowed; }
            set { SetProperty(ref _changingExportPathIsAllowed, value); }
        }

        /// <summary>
        /// Read from the application config file, not from the option manager. A missing or false
        /// EnableExportTrimTimeButton setting gives Collapsed.
        /// </summary>
        public static Visibility TrimTimeButtonVisibility
        {
            get
            {
                var enableTrimTime =
                    ConfigurationManager.AppSettings.GetBoolValueOrDefault("EnableExportTrimTimeButton", false);
                if (!enableTrimTime)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        #endregion Public properties

        #region Protected methods
        protected void OnSizeEstimationInvalidated()
        {
            SizeEstimationInvalidated(this, EventArgs.Empty);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Rebuilds the recorder list first, because SelectPreferredRecorder chooses among the
        /// entries it produces.
        /// </summary>
        internal void DetectRecorders()
        {
            BuildOpticalRecordersList();
            SelectPreferredRecorder();
        }
        #endregion

        #region Private help properties

        /// <summary>
        /// When the prerequisites are met, the list is refilled from a fresh detection. If nothing
        /// is found, a single placeholder entry saying no recorders were detected is shown and
        /// HasRecorders is reset to false. Without the prerequisites, a placeholder saying the
        /// software isn't installed is added.
        /// </summary>
        private void BuildOpticalRecordersList()
        {
            RecorderManager recorderManager = _controllerManager.ApplicationController.OpticalMediaRecorderManager;

            if (recorderManager.IsPrerequisitesSatisfied)
            {
                HasRecorders = true;
                OpticalMediaRecorders.Clear();

                recorderManager.DetectRecorders();
                foreach (Recorder item in recorderManager.DetectedRecorders)
                {
                    var opticalMediaRecorderViewModel = new OpticalMediaRecorderViewModel
                    {
                        OpticalMediaRecorder = item
                    };

                    OpticalMediaRecorders.Add(opticalMediaRecorderViewModel);
                }

                if (OpticalMediaRecorders.Count == 0)
                {

                    OpticalMediaRecorders.Add(OpticalMediaRecorderViewModel.BuildNoRecordersDetectedViewModel());
                    HasRecorders = false;
                }
            }
            else
            {

                OpticalMediaRecorders.Add(OpticalMediaRecorderViewModel.BuildOpticalRecorderSoftwareNotInstalledViewModel());
            }
        }

        // always select a recorder if there is one available
        private void SelectPreferredRecorder()
        {
            // Keeps the drive the model already names if a listed recorder matches it, ignoring
            // case; otherwise it falls back to the first recorder with a non-empty letter. For
            // example, with recorders D: and E:, a preferred "e:" selects E:, while a preferred
            // "F:" selects D:. A placeholder entry has no drive letter, so with only placeholders
            // the model's drive letter ends up null.
            var preferredDrive = _exportData.OpticalRecorderDriveLetter ?? "";
            var selectedDrive = "";

            for (int i = 0; i < OpticalMediaRecorders.Count; i++)
            {
                OpticalMediaRecorderViewModel recorder = OpticalMediaRecorders[i];
                if (recorder != null)
                {
                    if (preferredDrive.Equals(recorder.DriveLetter, StringComparison.OrdinalIgnoreCase))
                    {
                        selectedDrive = recorder.DriveLetter;
                        break;
                    }
                    // A null or empty letter from an earlier entry does not block the fallback, so
                    // a later recorder with a real letter can still replace it.
                    if (string.IsNullOrEmpty(selectedDrive))
                    {
                        selectedDrive = recorder.DriveLetter;
                    }
                }
            }

            _exportData.OpticalRecorderDriveLetter = selectedDrive;
        }

        /// <summary>
        /// True when the server forces the export destination option, which locks the destination
        /// checkboxes.
        /// </summary>
        private bool IsExportingToForced
        {
            get
            {
                IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;
                var exportToOption = optionManager.GetOption(OptionId.ExportToOption) as EnumOption;
                if (exportToOption != null
                    && exportToOption.FollowServer == OptionBase.FollowServerType.Forced)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The option's value is cast straight to OptionDestinationTypes. When the option is
        /// missing, both destinations count as allowed.
        /// </summary>
        private OptionDestinationTypes ExportTo
        {
            get
            {
                IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;
                var exportToOption = optionManager.GetOption(OptionId.ExportToOption) as EnumOption;
                if (exportToOption != null)
                {
                    return (OptionDestinationTypes)exportToOption.Value;
                }
                return OptionDestinationTypes.Both;
            }
        }

        /// <summary>
        /// When the option is missing this falls back to Default, so the path counts as locked only
        /// if the option explicitly says Custom.
        /// </summary>
        private OptionExportPath ExportPathType
        {
            get
            {
                IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;
                var exportPathTypeOption = optionManager.GetOption(OptionId.ExportPathType) as EnumOption;
                if (exportPathTypeOption != null)
                {
                    return (OptionExportPath)exportPathTypeOption.Value;
                }
                return OptionExportPath.Default;
            }
        }

        private bool IsCustomExportPathForced
        {
            get
            {
                IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;

                var customExportPathOption = optionManager.GetOption(OptionId.CustomExportPath) as StringOption;

                return customExportPathOption != null && customExportPathOption.FollowServer == OptionBase.FollowServerType.Forced;
            }
        }


        #endregion

        #region Private help methods

        #region Options event listeners
        private void _exportData_ExportToOpticsChanged(object sender, PropertyChangedEventArgs e)
        {
            // The drive drop-down simply follows the disc checkbox from here on; the forced-option
            // checks in InitializeDestinationUI are not repeated.
            OpticalRecorderDropDownIsEnabled = _exportData.ExportToOptics;
        }

        private void _exportData_ExportToPath(object sender, PropertyChangedEventArgs e)
        {
            // The path is locked only when a custom path type is set and that custom path is
            // forced by the server. Otherwise the path stays editable as long as exporting to disk
            // is on.
            bool setPath = ExportPathType == OptionExportPath.Custom && IsCustomExportPathForced;
            ChangingExportPathIsAllowed = !setPath && _exportData.ExportToPath;
        }

        #endregion Options event listeners

        private void Browse()
        {
            // The dialog opens at the current export path. Cancelling it leaves that path
            // unchanged.
            var folderBrowserDialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = true,
                Description = Strings.GeneralFolderBrowserInstruction,
                SelectedPath = _exportData.ExportPath
            };
            
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                _exportData.ExportPath = folderBrowserDialog.SelectedPath;
            }
        }

        private void cameraSearch_ViewItemAdded(object sender, ViewItemAddedEventArgs e)
        {
            // Dropping a view item first adds an export line for the item itself. Its related
            // cameras are added only if that first line was accepted.
            var exportSettings = e.ViewItem.CreateExportSettings(e.IsOnCurrentView, e.ViewItemIndex);
            if (_exportData.TryAddInterval(new ExportSettingsViewModel(exportSettings), GetNewItemTimeInterval()))
            {
                foreach (var camera in e.ViewItem.GetRelatedCameras())
                {
                    AddCamera(camera);
                }
            }
        }

        private void AddSelectedCameras(System.Collections.Generic.IEnumerable<VideoOS.Shared.ServerAPI.ICamera> cameraList)
        {
            foreach (var camera in cameraList)
            {
                AddCamera(camera);
            }
        }

        private void AddCamera(VideoOS.Shared.ServerAPI.ICamera camera)
        {
            if (ExportSelectionHelper.ExportIsAllowed(camera.DeviceId))
            {
                _exportData.TryAddInterval(new ExportSettingsViewModel(camera), GetNewItemTimeInterval());
            }
        }

        /// <summary>
        /// New lines reuse the span the existing lines cover, so they line up with earlier picks.
        /// If that span has no positive duration, as when no lines exist yet, the model's default
        /// interval is used.
        /// </summary>
        private TimeInterval GetNewItemTimeInterval()
        {
            TimeInterval timeInterval = _exportData.GetEntireTimeInterval();
            if (timeInterval.Duration > TimeSpan.Zero)
            {
                return timeInterval;
            }

            return _exportData.DefaultTimeInterval;
        }

        private void InitializeDestinationUI()
        {
            // A forced option can switch disc export on only when recording is possible. Without
            // prerequisites or recorders, disc export is always switched off.
            if (OpticalRecordingPrerequisitesAreSatisfied && HasRecorders)
            {
                if (IsExportingToForced)
                {
                    _exportData.ExportToOptics = ExportTo == OptionDestinationTypes.ToMediaBurner || ExportTo == OptionDestinationTypes.Both;
                }
            }
            else
            {
                _exportData.ExportToOptics = false;
            }

            OpticalRecorderCheckBoxIsEnabled = OpticalRecordingPrerequisitesAreSatisfied
                                                && HasRecorders
                                                && !IsExportingToForced;

            // The drop-down needs recorders, a destination allowed when forced, and disc export
            // on. For example, forced to ToDisk gives a disabled drop-down and checkbox, with
            // ExportToPath set to true.
            OpticalRecorderDropDownIsEnabled = OpticalRecordingPrerequisitesAreSatisfied
                                                && HasRecorders
                                                && (!IsExportingToForced ||
                                                (IsExportingToForced && (ExportTo == OptionDestinationTypes.ToMediaBurner || ExportTo == OptionDestinationTypes.Both)))
                                                && _exportData.ExportToOptics;


            ExportToPathCheckBoxIsEnabled = !IsExportingToForced;
            if (IsExportingToForced)
            {
                _exportData.ExportToPath = ExportTo == OptionDestinationTypes.ToDisk || ExportTo == OptionDestinationTypes.Both;
            }

            // Unlike the ExportToPath handler, this step checks only whether the custom path is
            // forced, not the path type.
            ChangingExportPathIsAllowed = !IsCustomExportPathForced && _exportData.ExportToPath;

        }

        #endregion Private help methods

        #region Dispose

        ~GeneralSectionViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnsuedParameters", Justification = "This is the correct implementation of IDisposable pattern")]
        private void Dispose(bool disposing)
        {
            // The _isDisposed flag makes repeated calls do nothing, so the line details are
            // disposed only once.
            if (!_isDisposed)
            {
                _exportLineDetails.Dispose();

                _isDisposed = true;
            }
        }

        #endregion Dispose
    }
}
