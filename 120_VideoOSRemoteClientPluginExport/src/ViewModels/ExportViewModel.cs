/*
 * Drives the export panel. The constructor pulls ExportData from the export manager, turns off
 * formats the master server disallows, wraps the data in ExportDataViewModel, and builds the size
 * estimator, line details and camera search view models around it. Changes to a format's
 * IsIncluded or to ExportLines re-query StartExportCommand, size invalidations trigger a
 * recalculation, and changes to the view selection or system information rebuild the camera
 * search. Starting an export runs an encryption check, validation and the create-export dialog
 * before a job is queued and the export data is persisted and cleared. Close persists the data and
 * detaches every handler the constructor subscribed.
 */
using Util = VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.UI.Retrievals;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Components.CameraList;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Components.Search.Worker;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedHardware;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Data.ViewLayout;
using VideoOS.RemoteClient.Application.Helper;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.Export.Formats;
using VideoOS.RemoteClient.Plugin.Export.Helper;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Plugin.Export.TreeNodes;
using VideoOS.RemoteClient.Plugin.Export.Views;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public partial class ExportViewModel : ViewModelBase, IExportViewModel
    {
        /// <summary>
        /// Only the dialog controller, workroom and validator are null-checked in the constructor.
        /// The window manager, controller manager and application controller marked NotNull here
        /// are read through the workroom at construction and are readonly afterwards.
        /// </summary>
        [NotNull]
        private readonly IDialogController _dialogController;

        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly IWindowManager _windowManager;

        [NotNull]
        private readonly IWorkroom _workroom;

        [NotNull]
        private readonly IApplicationController _applicationController;

        [NotNull]
        private readonly IExportDataValidator _exportDataValidator;

        private readonly DelegateCommand _startExportCommand;

        private readonly DelegateCommand _settingsCommand;

        private readonly DelegateCommand _collapseFormatsCommand;

        private TimeSpan _totalDuration;

        private bool _areDurationVisible;
        private bool _isSmartClientPlayerFormatCheckboxEditable;
        private bool _isVideoClipFormatCheckboxEditable;
        private bool _isVideoClipMergedFormatCheckboxEditable;
        private bool _isStillImageFormatCheckboxEditable;
        private ExportCameraSearchViewModel _cameraSearch;
        /// <summary>
        /// The constructor does not null-check this. It is passed to every
        /// ExportCameraSearchViewModel that RefreshCameraSearchViewModel creates.
        /// </summary>
        private ISearchManager _searchManager;

        public ExportViewModel(ISearchManager searchManager, [NotNull] IDialogController dialogController, [NotNull] IWorkroom workroom, [NotNull] IExportDataValidator exportDataValidator)
        {
            dialogController.NullCheck();
            workroom.NullCheck();
            exportDataValidator.NullCheck();

            _dialogController = dialogController;
            _workroom = workroom;
            // Resolved once here through the workroom. The size estimator, export job and create
            // dialog re-read _workroom.WindowManager.ControllerManager instead of using these
            // fields.
            _windowManager = _workroom.WindowManager;
            _controllerManager = _windowManager.ControllerManager;
            _applicationController = _controllerManager.ApplicationController;
            _exportDataValidator = exportDataValidator;
            _searchManager = searchManager;

            // The model is modified before it is wrapped, so the availability flags the view model
            // sees already reflect the server options below.
            ExportData exportData = _applicationController.ExportManager.GetExportData();
            _applicationController.ExportManager.UpdateExportDataDefaultTimeInterval(workroom);

            // Server options can only turn availability off here; this constructor never turns an
            // unavailable format back on.
            if (!_applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().DatabaseExportEnabled)
            {
                exportData.SmartClientPlayerFormatExportAvailable = false;
            }

            if (!_applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().StillImageExportEnabled)
            {
                exportData.StillImageFormatExportAvailable = false;
            }

            ExportData = new ExportDataViewModel(_workroom.WindowManager.ControllerManager, _dialogController, exportData);
            SizeEstimator = new SizeEstimatorViewModel(ExportData, _workroom.WindowManager.ControllerManager, true, new SizeCalculationEnabler());
            // The command can run only when at least one format is both available and included and
            // there is at least one export line. For example, if StillImageFormatExportAvailable
            // is false, only still images are included and no other format is, every operand is
            // false and the button stays disabled. WPF re-queries this predicate only when
            // FireCanExecuteChanged is raised, which the IsIncluded and ExportLines handlers below
            // do.
            _startExportCommand = new DelegateCommand(_ => HandleExportStart(), _ => (ExportData.SmartClientPlayerFormatExportAvailable && ExportData.SmartClientPlayerFormatViewModel.IsIncluded ||
                                                                                      ExportData.VideoClipFormatExportAvailable && ExportData.VideoClipExportFormatViewModel.IsIncluded ||
                                                                                      ExportData.VideoClipMergedFormatExportAvailable && ExportData.VideoClipMergedExportFormatViewModel.IsIncluded ||
                                                                                      ExportData.StillImageFormatExportAvailable && ExportData.StillImageFormatViewModel.IsIncluded) &&
                                                                                     ExportData.ExportLines.Any());
            _settingsCommand = new DelegateCommand(_ => ShowSettings());
            _collapseFormatsCommand = new DelegateCommand(_ => ShowAndHideFormats());

            // Null format view models are skipped. The weak PropertyChangedEventManager listens
            // only for IsIncluded, so other property changes on a format do not re-query the start
            // command.
            AddHandlerToFormatViewModel(ExportData.SmartClientPlayerFormatViewModel);
            AddHandlerToFormatViewModel(ExportData.VideoClipExportFormatViewModel);
            AddHandlerToFormatViewModel(ExportData.VideoClipMergedExportFormatViewModel);
            AddHandlerToFormatViewModel(ExportData.StillImageFormatViewModel);

            // CollectionChangedEventManager makes a weak subscription, but Close still removes it
            // explicitly along with the other handlers.
            CollectionChangedEventManager.AddHandler(ExportData.ExportLines, ExportLinesUpdateStartExportCommand);

            ExportData.SizeEstimationInvalidated += _viewModel_SizeEstimationInvalidated;

            // Filtered to TotalDuration, so only that property refreshes the duration shown here.
            // The UpdateDuration call after it sets the starting values before any change arrives.
            PropertyChangedEventManager.AddHandler(ExportData, export_TotalDurationPropertyChanged, nameof(ExportData.TotalDuration));

            UpdateDuration(ExportData);

            bool canSearch = false;
            // The privacy-mask option decides whether line details may search. canSearch stays
            // false when the option is missing or is not an EnumOption, and is true only when its
            // value casts to OptionAvailable.Available.
            EnumOption enumOption = _applicationController.OptionManager.GetOption(OptionId.ExportPrivacyMask) as EnumOption;
            if (enumOption != null)
            {
                canSearch = (OptionAvailable)enumOption.Value == OptionAvailable.Available;
            }

            LineDetails = new ExportLineDetailsViewModel(_workroom, ExportData, dialogController, canSearch);
            RefreshCameraSearchViewModel();

            // These are ordinary strong subscriptions on application-wide objects. Close must
            // remove them, or the publishers keep a reference to this view model.
            _applicationController.GlobalViewSelection.SelectedViewItemChanged +=
                GlobalViewSelection_OnSelectedViewItemChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent +=
                ApplicationController_OnSystemInformationChangedEvent;

            // Each format checkbox is editable only if that format is available and at least one
            // other format is too. Example: if only the video clip format is available,
            // IsVideoClipFormatCheckboxEditable is true && (false || false || false), which is
            // false. These four values are computed once here and are not recalculated elsewhere
            // in this class.
            IsSmartClientPlayerFormatCheckboxEditable = ExportData.SmartClientPlayerFormatExportAvailable &&
                                                        (ExportData.VideoClipFormatExportAvailable ||
                                                         ExportData.VideoClipMergedFormatExportAvailable ||
                                                         ExportData.StillImageFormatExportAvailable);
            IsVideoClipFormatCheckboxEditable = ExportData.VideoClipFormatExportAvailable &&
                                                (ExportData.SmartClientPlayerFormatExportAvailable ||
                                                 ExportData.VideoClipMergedFormatExportAvailable ||
                                                 ExportData.StillImageFormatExportAvailable);
            IsVideoClipMergedFormatCheckboxEditable = ExportData.VideoClipMergedFormatExportAvailable &&
                                                      (ExportData.SmartClientPlayerFormatExportAvailable ||
                                                       ExportData.VideoClipFormatExportAvailable ||
                                                       ExportData.StillImageFormatExportAvailable);
            IsStillImageFormatCheckboxEditable = ExportData.StillImageFormatExportAvailable &&
                                                 (ExportData.SmartClientPlayerFormatExportAvailable ||
                                                  ExportData.VideoClipMergedFormatExportAvailable ||
                                                  ExportData.VideoClipFormatExportAvailable);
        }

        /// <summary>
        /// Paired with RemoveHandlerFromFormatViewModel in Close. Both are given the same four
        /// format view models, so every subscription made here is removed there.
        /// </summary>
        private void AddHandlerToFormatViewModel(FormatViewModelBase viewModelBase)
        {
            if (viewModelBase != null)
            {
                PropertyChangedEventManager.AddHandler(viewModelBase, FormatUpdateStartExportCommand, nameof(FormatViewModelBase.IsIncluded));
            }
        }

        private void RemoveHandlerFromFormatViewModel(FormatViewModelBase viewModelBase)
        {
            if (viewModelBase != null)
            {
                PropertyChangedEventManager.RemoveHandler(viewModelBase, FormatUpdateStartExportCommand, nameof(FormatViewModelBase.IsIncluded));
            }
        }

        /// <summary>
        /// Raising CanExecuteChanged makes WPF call the StartExportCommand predicate again, so
        /// adding the first line or removing the last one updates the button.
        /// </summary>
        private void ExportLinesUpdateStartExportCommand(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _startExportCommand.FireCanExecuteChanged();
        }

        private void FormatUpdateStartExportCommand(object sender, PropertyChangedEventArgs e)
        {
            _startExportCommand.FireCanExecuteChanged();
        }

        public ExportDataViewModel ExportData { get; }

        public SizeEstimatorViewModel SizeEstimator { get; }

        public ExportLineDetailsViewModel LineDetails { get; }

        /// <summary>
        /// Persists first, so the data is saved before anything is torn down. It then detaches the
        /// camera search, closes the child view models, removes every handler added in the
        /// constructor and closes ExportData last.
        /// </summary>
        public void Close()
        {
            PersistExportData();
            if (CameraSearch != null)
            {
                CameraSearch.ViewItemAdded -= cameraSearch_ViewItemAdded;
            }
            
            LineDetails.Close();
            SizeEstimator.Close();

            RemoveHandlerFromFormatViewModel(ExportData.SmartClientPlayerFormatViewModel);
            RemoveHandlerFromFormatViewModel(ExportData.VideoClipExportFormatViewModel);
            RemoveHandlerFromFormatViewModel(ExportData.VideoClipMergedExportFormatViewModel);
            RemoveHandlerFromFormatViewModel(ExportData.StillImageFormatViewModel);

            CollectionChangedEventManager.RemoveHandler(ExportData.ExportLines, ExportLinesUpdateStartExportCommand);

            _applicationController.GlobalViewSelection.SelectedViewItemChanged -=
                GlobalViewSelection_OnSelectedViewItemChanged;
            _controllerManager.ApplicationController.SystemInformationChangedEvent -=
                ApplicationController_OnSystemInformationChangedEvent;

            PropertyChangedEventManager.RemoveHandler(ExportData, export_TotalDurationPropertyChanged, nameof(ExportData.TotalDuration));

            ExportData.SizeEstimationInvalidated -= _viewModel_SizeEstimationInvalidated;

            ExportData.Close();
        }

        public ICommand StartExportCommand => _startExportCommand;

        public ICommand SettingsCommand => _settingsCommand;

        public ICommand CollapseCommand => _collapseFormatsCommand;

        /// <summary>
        /// Read from the client configuration on every get. Collapsed, rather than Hidden, removes
        /// the button from the layout.
        /// </summary>
        public static Visibility TrimTimeButtonVisibility
        {
            get
            {
                return ClientApplicationConfiguration.EnableExportTrimTimeButton ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the job from the export manager's ExportData, not from the ExportDataViewModel.
        /// ExportDeviceOrder is the only value copied across from the view model here.
        /// </summary>
        public void ExecuteExport()
        {
            ExportData exportData = _applicationController.ExportManager.GetExportData();
            // Keeps the on-screen order of ExportLines. Each entry carries the line's view item id
            // and device id, with Guid.Empty used when the line has no view item or device
            // settings, plus the line's start and end time.
            exportData.ExportDeviceOrder = ExportData.ExportLines.Select(line => new ExportOrderInformation(line.ExportSettings.ViewItemExportSettings?.ViewItemId ?? Guid.Empty, line.ExportSettings.DeviceExportSettings?.DeviceId ?? Guid.Empty, line.StartTime, line.EndTime)).ToList();

            ExportJob job = new ExportJob(exportData, _workroom.WindowManager.ControllerManager);
            // Initialize runs before the job is handed to the job manager. The cast requires the
            // application controller to be the concrete ApplicationController; otherwise an
            // InvalidCastException is thrown.
            job.Initialize();

            ((ApplicationController) _applicationController).JobManager.AddJob(job);

            // Persisting comes before ClearExportData, so it reads the export data the job was
            // built from rather than the cleared state. FireExportStarted is raised last, after
            // the clear.
            PersistExportData();

            _applicationController.ExportManager.ClearExportData(true);
            _applicationController.ExportManager.FireExportStarted();
        }

        public TimeSpan TotalDuration
        {
            get => _totalDuration;
            set => SetProperty(ref _totalDuration, value, () => TotalDuration);
        }

        public bool AreDurationVisible
        {
            get => _areDurationVisible;
            set => SetProperty(ref _areDurationVisible, value, () => AreDurationVisible);
        }

        public bool IsSmartClientPlayerFormatCheckboxEditable
        {
            get { return _isSmartClientPlayerFormatCheckboxEditable; }
            set => SetProperty(ref _isSmartClientPlayerFormatCheckboxEditable, value, () => IsSmartClientPlayerFormatCheckboxEditable);
        }

        public bool IsVideoClipFormatCheckboxEditable
        {
            get { return _isVideoClipFormatCheckboxEditable; }
            set => SetProperty(ref _isVideoClipFormatCheckboxEditable, value, () => IsVideoClipFormatCheckboxEditable);
        }

        public bool IsVideoClipMergedFormatCheckboxEditable
        {
            get { return _isVideoClipMergedFormatCheckboxEditable; }
            set => SetProperty(ref _isVideoClipMergedFormatCheckboxEditable, value, () => IsVideoClipMergedFormatCheckboxEditable);
        }

        public bool IsStillImageFormatCheckboxEditable
        {
            get { return _isStillImageFormatCheckboxEditable; }
            set => SetProperty(ref _isStillImageFormatCheckboxEditable, value, () => IsStillImageFormatCheckboxEditable);
        }

        /// <summary>
        /// RefreshCameraSearchViewModel replaces this whole object. The private setter raises
        /// change notification, so bindings follow the new instance.
        /// </summary>
        public ExportCameraSearchViewModel CameraSearch
        {
            get => _cameraSearch;
            private set => SetProperty(ref _cameraSearch, value, () => CameraSearch);
        }

        /// <summary>
        /// Always persists the export manager's current ExportData, so the point at which Close and
        /// ExecuteExport call it decides what is saved.
        /// </summary>
        private void PersistExportData()
        {
            ExportDataHelper.PersistExportData(_applicationController, _applicationController.ExportManager.GetExportData());
        }

        private void UpdateSizeEstimation()
        {
            SizeEstimator.Recalculate();
        }

        /// <summary>
        /// Raised by ExportData. Each invalidation triggers a full recalculation of the size
        /// estimate.
        /// </summary>
        private void _viewModel_SizeEstimationInvalidated(object sender, EventArgs e)
        {
            UpdateSizeEstimation();
        }

        /// <summary>
        /// Item validation runs first, and a non-OK result is returned without checking formats.
        /// Only when the items are OK are the formats checked against the option manager.
        /// </summary>
        private ValidationResult ValidateExportStart()
        {
            ValidationResult exportItemsResult = _exportDataValidator.ValidateExportItems(ExportData);
            if (exportItemsResult != ValidationResult.OK)
            {
                return exportItemsResult;
            }

            return _exportDataValidator.ValidateExportFormats(ExportData, _applicationController.OptionManager, false);
        }

        /// <summary>
        /// Each step can stop the export. The encryption check and validation show an error dialog
        /// and return, and a create dialog that does not return true ends it without a message.
        /// ExecuteExport runs only after all three pass. The telemetry event is sent on every
        /// click, including clicks that end in an error.
        /// </summary>
        private void HandleExportStart()
        {
            ClientControl.Instance.TelemetryClient.TrackEvent("Export button clicked");

            // Checks if the export password(if any) meets the restrictions.
            IOptionManager optionManager = _applicationController.OptionManager;
            // Skipped when the player format is unavailable or not included, so the other formats
            // never trigger the encryption check.
            if (ExportData.SmartClientPlayerFormatExportAvailable && ExportData.SmartClientPlayerFormatViewModel.IsIncluded && !_controllerManager.ApplicationController.ExportManager.IsEncryptionValidForExport())
            {
                // Formats the product name into the localized message using the current culture.
                string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.ExportCancelledDueToDisallowedEncryption, OemResourceController.Instance.ProductNameString);
                _dialogController.ShowMessageAsError(Strings.ExportCancelledDueToDisallowedEncryptionCaption, message, _dialogController.GetWindowContextFromActiveWindow());

                return;
            }

            ValidationResult result = ValidateExportStart();

            if (result != ValidationResult.OK)
            {
                // The validator maps its own result code to the message text shown.
                string msg = _exportDataValidator.GetErrorMessage(result);
                _dialogController.ShowMessageAsError(Strings.ExportDialogTitle, msg, _dialogController.GetWindowContextFromActiveWindow());

                return;
            }

            if (CreateExport())
            {
                ExecuteExport();
            }
        }

        /// <summary>
        /// A new provider and dialog view model are built for each attempt, and the dialog is modal
        /// and owned by the main window. ShowDialog returns a nullable bool, and GetValueOrDefault
        /// turns null into false, so only an explicit true lets the export go ahead.
        /// </summary>
        private bool CreateExport()
        {
            OpticalMediaProvider opticalMediaRecordersProvider = new OpticalMediaProvider(_workroom.WindowManager.ControllerManager.ApplicationController);
            CreateExportDialogViewModel createExportDialogViewModel = new CreateExportDialogViewModel(_workroom.WindowManager.ControllerManager.ApplicationController.OptionManager, opticalMediaRecordersProvider, _exportDataValidator, _applicationController.ExportManager.GetExportData());
            CreateExportDialog createExportDialog = new CreateExportDialog(createExportDialogViewModel) { Owner = System.Windows.Application.Current.MainWindow };

            return createExportDialog.ShowDialog().GetValueOrDefault();
        }

        /// <summary>
        /// Passes this view's ExportDataViewModel into a modal dialog owned by the main window. The
        /// dialog result is not used.
        /// </summary>
        private void ShowSettings()
        {
            ExportSettingsWindowViewModel exportSettingsWindowViewModel = new ExportSettingsWindowViewModel(ExportData);
            ExportSettingsDialog exportSettingsDialog = new ExportSettingsDialog(exportSettingsWindowViewModel) { Owner = System.Windows.Application.Current.MainWindow };

            exportSettingsDialog.ShowDialog();
        }

        /// <summary>
        /// Collapse state for the formats area. It starts expanded with the non-collapsed caption
        /// and an up chevron, and ShowAndHideFormats switches between the two cached chevron
        /// instances.
        /// </summary>
        private bool _isShown = true;
        private string _collapseButtonString = Strings.ExportsFormatsNonCollapsed;
        private readonly VideoOSIconBuiltInSource _chevronDown = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.Chevron_Down};
        private readonly VideoOSIconBuiltInSource _chevronUp = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.Chevron_Up};
        private VideoOSIconBuiltInSource _chevronIcon = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.Chevron_Up};

        public bool FormatsIsShown
        {
            get { return _isShown; }
            private set { SetProperty(ref _isShown, value, () => FormatsIsShown); }
        }

        public string CollapseButtonString
        {
            get { return _collapseButtonString; }
            private set { SetProperty(ref _collapseButtonString, value, () => CollapseButtonString); }
        }

        public VideoOSIconBuiltInSource ChevronIcon
        {
            get { return _chevronIcon; }
            private set { SetProperty(ref _chevronIcon, value, () => ChevronIcon); }
        }

        /// <summary>
        /// The flag is toggled first, so the branch below sees the new state. When collapsing, the
        /// caption summarises the included formats: a count of one gives the singular string, and
        /// any other count, including zero, goes through the plural format. For example, two
        /// included formats give the plural text with 2 and a description that joins both titles
        /// with ", ". Expanding restores the caption and icon but leaves FormatDescription
        /// unchanged.
        /// </summary>
        private void ShowAndHideFormats()
        {
            FormatsIsShown = !FormatsIsShown;

            if (!FormatsIsShown)
            {
                var formatCount = ExportData.ExportFormats.Count(z => z.IsIncluded);
                CollapseButtonString = formatCount == 1 ? Strings.ExportsFormatsCollapsedSingular : string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ExportsFormatsCollapsedPlural, formatCount);
                UpdateFormatDescription(formatCount);
                ChevronIcon = _chevronDown;
            }
            else
            {
                CollapseButtonString = Strings.ExportsFormatsNonCollapsed;
                ChevronIcon = _chevronUp;
            }
        }

        /// <summary>
        /// Zero included formats gives " - ". Otherwise the titles of the included formats are
        /// joined in ExportFormats order.
        /// </summary>
        private void UpdateFormatDescription(int count)
        {
            if (count == 0)
            {
                FormatDescription = " - ";
                return;
            }

            List<string> titles = ExportData.ExportFormats.Where(z => z.IsIncluded).Select(format => format.Title).ToList();
            FormatDescription = string.Join(", ", titles);
        }

        private string _formatDescription;
        public string FormatDescription
        {
            get { return _formatDescription; }
            private set { SetProperty(ref _formatDescription, value, () => FormatDescription); }
        }

        protected void OnSizeEstimationInvalidated()
        {
            SizeEstimationInvalidated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initialized with an empty delegate, so OnSizeEstimationInvalidated can invoke it without
        /// a null check even when nothing has subscribed.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = delegate { };

        /// <summary>
        /// Each camera gets a fresh ExportSettingsViewModel and is offered the shared new-item
        /// interval. Whether TryAddInterval accepted it is reported in the returned
        /// AddToExportResult.
        /// </summary>
        private AddToExportResult TryAddCamera(ICamera camera)
        {
            return ExportData.TryAddInterval(new ExportSettingsViewModel(camera), GetNewItemTimeInterval());
        }

        /// <summary>
        /// A view item picked in the camera search joins the export with the settings it makes for
        /// its place in the view.
        /// </summary>
        private void cameraSearch_ViewItemAdded(object sender, ViewItemAddedEventArgs e)
        {
            // Uses the same interval rule as cameras added through AddSelectedCameras.
            ExportData.TryAddInterval(new ExportSettingsViewModel(e.ViewItem.CreateExportSettings(e.IsOnCurrentView, e.ViewItemIndex)), GetNewItemTimeInterval());
        }

        /// <summary>
        /// Passed as the callback into each new ExportCameraSearchViewModel. Cameras are added one
        /// at a time in array order.
        /// </summary>
        private void AddSelectedCameras(Camera[] cameras)
        {
            foreach (var camera in cameras)
            {
                TryAddCamera(camera);
            }
        }

        /// <summary>
        /// New items take the span the export already covers when that span is longer than zero, so
        /// they match the existing lines. When the entire interval's duration is zero or negative,
        /// DefaultTimeInterval is used instead.
        /// </summary>
        private Util.TimeInterval GetNewItemTimeInterval()
        {
            Util.TimeInterval entireTimeInterval = ExportData.GetEntireTimeInterval();

            return entireTimeInterval.Duration > TimeSpan.Zero ? entireTimeInterval : ExportData.DefaultTimeInterval;
        }

        /// <summary>
        /// sender is the ExportDataViewModel registered in the constructor. If it does not
        /// implement ITimeIntervalProvider, the cast yields null and UpdateDuration does nothing.
        /// </summary>
        private void export_TotalDurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ITimeIntervalProvider timeIntervalModel = sender as ITimeIntervalProvider;
            UpdateDuration(timeIntervalModel);
        }

        /// <summary>
        /// The argument only gates the update; the total always comes from ExportData.
        /// AreDurationVisible is true only for a strictly positive total, so a zero total hides the
        /// duration.
        /// </summary>
        private void UpdateDuration(ITimeIntervalProvider timeIntervalModel)
        {
            if (timeIntervalModel != null)
            {
                TotalDuration = ExportData.GetTotalDuration();
                AreDurationVisible = TotalDuration > TimeSpan.Zero;
            }
        }

        /// <summary>
        /// The old instance is unsubscribed before it is replaced, so its later ViewItemAdded
        /// events no longer add items to this export. The new instance is subscribed right after it
        /// is assigned.
        /// </summary>
        private void RefreshCameraSearchViewModel()
        {
            if (CameraSearch != null)
            {
                CameraSearch.ViewItemAdded -= cameraSearch_ViewItemAdded;
            }

            CameraSearch = new ExportCameraSearchViewModel(_searchManager, new ExportTreeNodeFactory(_workroom), AddSelectedCameras);
            CameraSearch.ViewItemAdded += cameraSearch_ViewItemAdded;
        }

        /// <summary>
        /// This handler and the system-information handler both rebuild the camera search from
        /// scratch when the selected view item or the system information changes.
        /// </summary>
        private void GlobalViewSelection_OnSelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            RefreshCameraSearchViewModel();
        }

        private void ApplicationController_OnSystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            RefreshCameraSearchViewModel();
        }
    }
}
