/*
 * Builds the state behind the export dialog and turns its outcome into a queued export job. The
 * constructor takes the active export basket and fills it in this order: a default time interval,
 * client profiles, server format restrictions, simple-mode defaults and the allowed view items. It
 * then wraps the basket in one ExportViewModel that the size estimator, general section and footer
 * all share. Size estimates are recalculated when the general section signals invalidation, and
 * also when the export model does once OnActivated has run. Starting an export validates the data,
 * may ask for an encryption password and then requests a close with a true result, which OnClosing
 * turns into a queued job; any other close may instead ask the user what to do with the basket.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.WPFHelpers;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection;
using VideoOS.RemoteClient.Application.UI.Export.Password;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;
using ExportSelectionHelper = VideoOS.RemoteClient.Application.UI.Export.GeneralSection.ExportSelectionHelper;

namespace VideoOS.RemoteClient.Application.UI.Export {
    /// <summary>
    /// A view model for managing the data surfaced in the <see cref="ExportDialog"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The _sizeEstimator " + "is always disposed when the dialog is closed.")]
    public sealed class ExportDialogViewModel : ViewModelBase, IDialogViewModel {
        private readonly IDialogController _dialogController;
        private readonly IControllerManager _controllerManager;
        private readonly IExportDataValidator _exportDataValidator;
        private readonly ExportViewModel _exportViewModel;
        /// <summary>
        /// Holds a disposable estimator that OnClosing disposes on every path except the one where
        /// the user vetoes the close.
        /// </summary>
        private readonly SizeEstimatorViewModel _sizeEstimator;
        private readonly GeneralSectionViewModel _generalSection;
        private readonly FooterViewModel _footer;
        private readonly SizeCalculationEnabler _sizeCalculationEnabler;

        private readonly DelegateCommand _startExportCommand;
        private readonly DelegateCommand _cancelCommand;

        /// <summary>
        /// Set by OnActivated and passed as-is to the message and password dialogs; it stays null
        /// until activation.
        /// </summary>
        private IWindowContext _windowContext;

        /// <summary>
        /// Instantiates a new <see cref="ExportDialogViewModel"/> from a list of
        /// <paramref name="viewItemExportSettings"/> items. For example, to initiate an export of
        /// items in the workspace.
        /// </summary>
        public ExportDialogViewModel(ISearchManager searchManager, IDialogController dialogController, IControllerManager controllerManager, IExportDataValidator exportDataValidator, IEnumerable<ExportSettings> viewItemExportSettings, TimeInterval selectedTimeInterval)
        {
            _dialogController = dialogController;
            _controllerManager = controllerManager;
            _exportDataValidator = exportDataValidator;

            IApplicationController applicationController = controllerManager.ApplicationController;

            // Configure the export model.
            ExportData exportData = ExportData.GetActiveBasket();
            // An active timeline selection supplies the default interval from its begin and end;
            // otherwise the interval is built from the current browse time and a one-hour
            // TimeSpan.
            if (controllerManager.ApplicationController.TimelineSelectionMode == Controllers.ApplicationController.ApplicationController.TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                exportData.DefaultTimeInterval = new TimeInterval(controllerManager.ApplicationController.TimelineSelectionInterval.BeginTime,
                    controllerManager.ApplicationController.TimelineSelectionInterval.EndTime);
            }
            else
            {
                DateTime dateTime = controllerManager.BrowseController.BrowseTime;
                exportData.DefaultTimeInterval = new TimeInterval(dateTime, new TimeSpan(1, 0, 0));
            }

            // Profiles are applied before the server checks below, so a format the master server
            // disables ends up unavailable whatever the profile set.
            ClientProfileHelper.ApplyClientProfiles(applicationController.OptionManager, exportData);

            // Configure the server-specific export types.
            if (!applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().DatabaseExportEnabled)
                exportData.SmartClientPlayerFormatExportAvailable = false;

            if (!applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().StillImageExportEnabled)
                exportData.StillImageFormatExportAvailable = false;

            // Simple mode starts with the video clip and still image formats excluded.
            if (this.IsSimpleMode)
            {
                exportData.VideoClipFormatData.IncludeFormat = false;
                exportData.StillImageFormatData.IncludeFormat = false;
            }

            // Apply all view items selected for export
            foreach (ExportSettings settings in viewItemExportSettings)
            {
                // Null entries are skipped rather than rejected.
                if (settings == null)
                    continue;

                // A device item is taken only when ExportSelectionHelper allows its device id, but
                // an item with a view-item setting is taken without that check.
                if ((settings.ExportDeviceSetting != null && ExportSelectionHelper.ExportIsAllowed(settings.ExportDeviceSetting.DeviceId))
                    || settings.ExportViewItemSetting != null)
                {
                    // Items with their own non-empty intervals keep them, and the rest get
                    // selectedTimeInterval. For example, cameras passed to the device constructor
                    // carry no intervals, so each one gets the startTime-to-endTime interval.
                    if ((settings.TimeIntervals != null) && ((settings.TimeIntervals.Count) > 0))
                    {
                        exportData.TryAddInterval(settings);
                    }
                    else
                    {
                        exportData.TryAddInterval(settings, selectedTimeInterval);
                    }
                }
            }

            // The child view models below all receive this one instance, so they all read and
            // change the same export data.
            _exportViewModel = new ExportViewModel(controllerManager, _dialogController, exportData);

            _sizeCalculationEnabler = new SizeCalculationEnabler();
            _sizeEstimator = new SizeEstimatorViewModel(_exportViewModel, controllerManager, true, _sizeCalculationEnabler);
            _generalSection = new GeneralSectionViewModel(searchManager, _exportViewModel, controllerManager, dialogController);
            _footer = new FooterViewModel(_exportViewModel, _sizeEstimator);

            _startExportCommand = new DelegateCommand(_ => HandleExportStart());
            _cancelCommand = new DelegateCommand(_ => Cancel());

            // General-section invalidation is hooked here for the dialog's whole life, whereas
            // export-model invalidation is hooked only in OnActivated.
            _generalSection.SizeEstimationInvalidated += _generalSection_SizeEstimationInvalidated;
        }

        /// <summary>
        /// Instantiates a new <see cref="ExportDialogViewModel"/> from a list of
        /// <paramref name="devices"/>. For example, to initiate an export of cameras by right-clicking
        /// them in the Tree in the Management application.
        /// </summary>
        public ExportDialogViewModel(ISearchManager searchManager, IDialogController dialogController, IControllerManager controllerManager, IExportDataValidator exportDataValidator, IEnumerable<Device> devices, DateTime startTime, DateTime endTime)
            : this(searchManager, dialogController, controllerManager, exportDataValidator, GetSettingsFromCameras(devices), new TimeInterval(startTime, endTime))
        {
        }

        /// <summary>
        /// Gets the export model used to set up the export task.
        /// </summary>
        public ExportViewModel Export
        {
            get { return this._exportViewModel; }
        }

        /// <summary>
        /// Command executed when export of the selected material is requested.
        /// </summary>
        public System.Windows.Input.ICommand StartExportCommand
        {
            get { return _startExportCommand; }
        }

        /// <summary>
        /// Command executed when the export process is aborted.
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <see cref="IDialogViewModel.ClosingRequested"/>
        public event ClosingDialogEventHandler ClosingRequested = (s, e) => { };

        /// <summary>
        /// Gets the footer view model (e.g. information about the size of the export used in the bottom part
        /// of the dialog).
        /// </summary>
        public FooterViewModel Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets the general export settings view model.
        /// </summary>
        public GeneralSectionViewModel GeneralSection
        {
            get { return _generalSection; }
        }

        /// <summary>
        /// Gets whether the 'Simple mode' in the client is active.
        /// </summary>
        public bool IsSimpleMode
        {
            // Reads the static Application.ControllerManager, not the injected _controllerManager;
            // the constructor calls this before any child view model exists.
            get { return Application.ControllerManager.ApplicationController.IsSimpleMode; }
        }

        /// <see cref="IDialogViewModel.OnActivated"/>
        public void OnActivated(IWindowContext windowContext)
        {
            _windowContext = windowContext;
            // Every call adds another subscription, and it is removed only when the dialog closes
            // with a true result.
            _exportViewModel.SizeEstimationInvalidated += _viewModel_SizeEstimationInvalidated;
        }

        /// <see cref="IDialogViewModel.OnClosing"/>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // OK path order: detach the handler, build and initialize the job, queue it, turn off
            // timeline selection, persist the export settings, and only then close the active
            // basket. The cast needs the concrete ApplicationController, or it throws
            // InvalidCastException.
            if (dialogResult == true)
            {
                _exportViewModel.SizeEstimationInvalidated -= _viewModel_SizeEstimationInvalidated;

                // Add the job to the job queue as soon as the dialog is closed with 'OK'
                var job = new Data.Export.Job.ExportJob(this.Export, _controllerManager);
                job.Initialize();
                ((ApplicationController)_controllerManager.ApplicationController).JobManager.AddJob(job);

                _controllerManager.ApplicationController.TimelineSelectionMode = Controllers.ApplicationController.ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;

                new ExportDialogHelper(_controllerManager.ApplicationController).PersistExportData(this.Export);

                ExportData.CloseActiveBasket();
            }
            // If there are items in the basket, ask the user if they really want to cancel out
            // of the export. This is the equivalent of the Job having started.
            else if (_exportViewModel.IncludedViewItemsSettings.Count() > 0)
            {
                // Yes closes the active basket and No leaves it open. Cancel returns null, which
                // vetoes the close.
                bool? result = _dialogController.ShowMessageAsYesNoCancelQuestion(
                    Strings.ExportDialogTitle, Strings.ExportDialogCancelQuestion, _windowContext);

                if (result != null)
                {
                    if (result == true)
                    {
                        ExportData.CloseActiveBasket();
                    }
                }
                else
                {
                    // Returns before the disposal below, because the dialog stays open and still
                    // uses the estimator and general section.
                    e.Cancel = true;
                    return null;
                }
            }

            // Reached on OK, on a Yes or No answer, and on any other close when no view items are
            // included.
            _sizeEstimator.Dispose();
            _generalSection.Dispose();

            return dialogResult;
        }

        /// <summary>
        /// Lazily wraps each device in an ExportSettings that holds only a device setting and no
        /// intervals. The constructor's loop enumerates this sequence, so it is consumed once,
        /// during construction.
        /// </summary>
        private static IEnumerable<ExportSettings> GetSettingsFromCameras(IEnumerable<Device> devices)
        {
            foreach (var device in devices)
                yield return new ExportSettings
                {
                    ExportDeviceSetting = new ExportDeviceSetting(device)
                };
        }

        void UpdateSizeEstimation()
        {
            _sizeEstimator.Recalculate();
        }

        /// <summary>
        /// Handler for the export model's invalidation; it is attached in OnActivated.
        /// </summary>
        void _viewModel_SizeEstimationInvalidated(object sender, EventArgs e)
        {
            UpdateSizeEstimation();
        }

        /// <summary>
        /// Runs full validation first. On any non-OK result the validator's message is shown on the
        /// active window and the dialog stays open.
        /// </summary>
        void HandleExportStart()
        {
            IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;
            ValidationResult validationResult = _exportDataValidator.ValidateExportDataFull(_exportViewModel, optionManager);
            if (validationResult != ValidationResult.OK)
            {
                var errorMessage = _exportDataValidator.GetErrorMessage(validationResult);
                _dialogController.ShowMessageAsError(Strings.ExportDialogTitle, errorMessage, _dialogController.GetWindowContextFromActiveWindow());
                return;
            }

            // A declined or dismissed password prompt also leaves the dialog open without
            // exporting.
            if (!EnsurePassword())
                return;

            // Requests a close with a true result, which is the case OnClosing turns into a queued
            // job.
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }

        /// <summary>
        /// Returns true without prompting unless the player format is both included and set to
        /// encrypt. A false result stops HandleExportStart before it requests a close.
        /// </summary>
        bool EnsurePassword()
        {
            if (!_exportViewModel.SmartClientPlayerFormatData.IncludeFormat)
                return true;

            if (!_exportViewModel.SmartClientPlayerFormatData.EncryptData)
                return true;

            // Password may have been HIDDEN by the server
            IOptionManager optionManager = _controllerManager.ApplicationController.OptionManager;

            StringOption passwordOption  = optionManager.GetOption(global::VideoOS.Common.SharedComponent.Options.OptionId.Password) as StringOption;
            string serverStoredPassword = "";
            PasswordDialogViewModel viewModel = null;
            // A server-followed option with a stored value is base64-decoded and decrypted. With
            // Forced following that password is applied silently, and otherwise it pre-fills the
            // prompt.
            if (passwordOption.FollowServer != OptionBase.FollowServerType.None && !string.IsNullOrWhiteSpace(passwordOption.Value))
            {
                var encryptionHelper = new VideoOS.Common.Utilities.Cryptography.EncryptionHelper(global::VideoOS.Common.SharedComponent.EncryptionConfigurationHelper.PasswordEncryptionConfiguration);
                serverStoredPassword = encryptionHelper.DecryptStringData(Convert.FromBase64String(passwordOption.Value));
                if (passwordOption.FollowServer == OptionBase.FollowServerType.Forced)
                {
                    _exportViewModel.SmartClientPlayerFormatData.EncryptionPassword = serverStoredPassword;
                    return true;
                }

                viewModel = new PasswordDialogViewModel(serverStoredPassword);
            }
            else
            {
                viewModel = new PasswordDialogViewModel();
            }
            // Only an explicit true result stores Password1 as the encryption password. A false or
            // null result returns false.
            var result = _dialogController.ShowDialog(
                viewModel,
                _windowContext);

            if (result == true)
            {
                _exportViewModel.SmartClientPlayerFormatData.EncryptionPassword = viewModel.Password1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handler attached in the constructor; it recalculates directly, with the same effect as
        /// UpdateSizeEstimation.
        /// </summary>
        void _generalSection_SizeEstimationInvalidated(object sender, EventArgs e)
        {
            _sizeEstimator.Recalculate();
        }

        void Cancel()
        {
            // Requests a close with a false result, which sends OnClosing down the basket-question
            // path when items are included.
            this.ClosingRequested(this, new ClosingDialogEventArgs(false));
        }
    }
}
