/*
 * Builds and runs the modal export dialog, and when the user confirms, turns its settings into a
 * queued export job. The static ShowDialog entry points load ExportData, apply client profile and
 * server restrictions, keep only the view items whose device may be exported, and open the window.
 * That single ExportData instance is shared with the footer, every format panel and the general
 * section, which edit it in place. Start validates the data, lists any validation errors,
 * otherwise settles the encryption password, and closes with a true result. Only on that result
 * does ShowDialog create, initialize and enqueue the ExportJob, disable timeline selection and
 * persist the data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms.Integration;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application.UI.Export.Formats;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection;
using VideoOS.RemoteClient.Application.UI.Export.Password;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Common.SharedComponent;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Interaction logic for ExportDialog.xaml
    /// </summary>
    internal partial class ExportDialog
    {
        #region Private fields

        /// <summary>
        /// Shared with all child controls; their edits land here and are what ShowDialog hands to
        /// the ExportJob.
        /// </summary>
        private ExportData _exportData;
        /// <summary>
        /// Replaced by the validator's result on each Start; an empty collection means the data
        /// passed.
        /// </summary>
        private Collection<ValidationResultData> _dataValidationResults = new Collection<ValidationResultData>();

        private readonly ControllerManager _controllerManager;
        private readonly ThemeController _themeController;
        #endregion

        #region Properties and public methods

        public static bool IsExportAvailable
        {
            get
            {
                // Export is offered only when SmartClientPlayerFolderName is available and at
                // least one of video clip, still image or audio export is available.
                return IsAvailable(OptionId.SmartClientPlayerFolderName) && (IsAvailable(OptionId.VideoClipFormatExportAvailable) || IsAvailable(OptionId.StillImageFormatExportAvailable) || IsAvailable(OptionId.AudioExportAvailable));
            }
        }

        /// <summary>
        /// Gives false only for an EnumOption whose value is OptionAvailable.Unavailable. A missing
        /// option, or one that is not an EnumOption, counts as available.
        /// </summary>
        private static bool IsAvailable(OptionId option)
        {
            var o = Application.ControllerManager.ApplicationController.OptionManager.GetOption(option) as EnumOption;
            if (o == null)// not registered at server, so no limitation there
                return true;
            // unavailable should be indicated with false
            if (o.Value == OptionAvailable.Unavailable)
                return false;
            return true;
        }

        /// <summary>
        /// Wraps each device in a new ExportSettings and converts both times with ToUniversalTime,
        /// so callers pass local times.
        /// </summary>
        public static void ShowDialog(IList<Device> devices, DateTime startTime, DateTime endTime, ControllerManager controllerManager)
        {
            ObservableCollection<ExportSettings> viewItems = new ObservableCollection<ExportSettings>();
            foreach (Device d in devices)
            {
                ExportSettings dps = new ExportSettings();
                dps.ExportDeviceSetting = new ExportDeviceSetting(d);

                viewItems.Add(dps);
            }
            ShowDialog(viewItems, new VideoOS.Platform.Util.TimeInterval(startTime.ToUniversalTime(), endTime.ToUniversalTime()), controllerManager);
        }
        
        public static void ShowDialog(ObservableCollection<ExportSettings> viewItemExportSettings, VideoOS.Platform.Util.TimeInterval timeInterval, ControllerManager controllerManager)
        {
            var applicationController = controllerManager.ApplicationController;
            // Starts from the data the launch helper returns; the same helper persists the data
            // after a confirmed export.
            var exportData = ExportDialogLaunchHelper.LoadExportData();
            ClientProfileHelper.ApplyClientProfiles(applicationController.OptionManager, exportData);
            // Runs after the client profiles, so a master server with database export off removes
            // the SmartClientPlayer format whatever the profiles allowed.
            if (applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().DatabaseExportEnabled == false)
            {
                exportData.SmartClientPlayerFormatExportAvailable = false;
            }
            exportData.TimeInterval = timeInterval;
            foreach (ExportSettings exportDeviceSettings in viewItemExportSettings)
            {
                // Devices not allowed for export are dropped without notice; if none pass, the
                // dialog still opens with no view items.
                if (GeneralSection.ExportSelectionHelper.ExportIsAllowed(exportDeviceSettings.ExportDeviceSetting.DeviceId))
                {
                    exportData.IncludedViewItemsSettings.Add(exportDeviceSettings);
                }
            }

            var exportDialog = new ExportDialog(exportData, controllerManager);
            Application.ControllerManager.ThemeController.AddWpfControl(exportDialog, true);

            // showing dialog
            var dialogResult = exportDialog.ShowDialog();
            // if starting export
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // The job is built from the same ExportData the dialog edited, plus the layout of
                // the currently selected view.
                var exportJob = new ExportJob(exportData, Application.ControllerManager.ApplicationController.SelectedView.ViewLayout, controllerManager);
                exportJob.Initialize();
                controllerManager.ApplicationController.JobManager.AddJob(exportJob);
                controllerManager.ApplicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeDisabled;
                // Persisted only after the job is queued; a cancelled dialog never reaches this
                // call.
                ExportDialogLaunchHelper.PersistExportData(exportData);
            }
        }

        private ExportDialog(ExportData exportData, ControllerManager controllerManager)
        {
            _exportData = exportData;
            _controllerManager = controllerManager;
            _themeController = controllerManager.ThemeController;
            // Must run before Initialize, which uses the named controls _footer, _stackpanel and
            // _generalSection.
            InitializeComponent();
            Initialize();
            LoadWindowStates();
            // Enables keyboard interop so this WPF window receives keyboard input when shown from
            // a Windows Forms host.
            ElementHost.EnableModelessKeyboardInterop(this);
            // The native window handle exists only from SourceInitialized on, so the title-bar
            // buttons are removed there rather than directly in the constructor.
            SourceInitialized += delegate
                                       {
                                           VideoOS.UI.Common.WPF.Utils.WindowExtensions.NativeMethods.HideMinimizeAndMaximizeButtons(this);
                                       };  // We have no scrollbars so disable eventual maximize
        }
        #endregion

        #region Private methods

        private void Initialize()
        {
            Icon = Controllers.OemResourceController.Instance.ApplicationIcon;
            // Runs before the format panels are built, so they are constructed against the
            // defaulted IncludeFormat flags.
            IncludeFormatByDefault();
            _footer.Initialize(_controllerManager, _exportData);
            // Add export formats
            if (_exportData.SmartClientPlayerFormatExportAvailable)
            {
                // Panels are stacked in a fixed order (SmartClientPlayer, video clip, still
                // image), and only for formats still available after the profile and server
                // checks.
                AddExportFormat(new SmartClientPlayerExportFormat(_exportData, _controllerManager));
            }
            if (_exportData.VideoClipFormatExportAvailable)
            {
                AddExportFormat(new VideoClipExportFormat(_exportData, _controllerManager));
            }
            if (_exportData.StillImageFormatExportAvailable)
            {
                AddExportFormat(new StillImageAndAudioExportFormat(_exportData, _controllerManager));
            }
            // The view model is initialized before it becomes the DataContext, so bindings start
            // from populated values.
            var viewModel = new GeneralSectionViewModel(_exportData, _controllerManager);
            viewModel.Initialize();
            _generalSection.Initialize(_exportData, _controllerManager);
            _generalSection.DataContext = viewModel;
        }

        private void IncludeFormatByDefault()
        {
            // Picks a format only when none is included, taking the first available in the order
            // SmartClientPlayer, video clip, still image. Example: with SmartClientPlayer
            // unavailable and video clip available, only VideoClipFormatData.IncludeFormat is set.
            // If none is available, nothing changes.
            if (!_exportData.SmartClientPlayerFormatData.IncludeFormat && !_exportData.VideoClipFormatData.IncludeFormat && !_exportData.StillImageFormatData.IncludeFormat)
            {
                if (_exportData.SmartClientPlayerFormatExportAvailable)
                {
                    _exportData.SmartClientPlayerFormatData.IncludeFormat = true;
                }
                else if (_exportData.VideoClipFormatExportAvailable)
                {
                    _exportData.VideoClipFormatData.IncludeFormat = true;
                }
                else if (_exportData.StillImageFormatExportAvailable)
                {
                    _exportData.StillImageFormatData.IncludeFormat = true;
                }
            }
        }
        private void AddExportFormat(IExportFormatter exportFormat)
        {
            // A formatter without a UserControl adds nothing to the stack.
            if (exportFormat != null && exportFormat.UserControl != null)
            {
                var container = new FormatContainer();  
                _themeController.AddWpfControl(container, true);
                // Each container reports when it expands, so the handler can collapse the others
                // and keep one panel open at a time.
                container.OnExpanded += container_OnExpanded;
                container.SetUserControl(exportFormat);
                _stackpanel.Children.Add(container);
            }
        }

        private void HandleExportStart()
        {
            var optionManager = _controllerManager.ApplicationController.OptionManager;
            var recorderManager = _controllerManager.ApplicationController.OpticalMediaRecorderManager;
            ServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            _dataValidationResults = Validator.ValidateExportData(optionManager, _exportData, recorderManager, serverConfiguration);

            bool validationOK = _dataValidationResults.Count == 0;
            var exportStarted = false;
            // On failure the errors are listed in a modal dialog owned by this window, and the
            // export dialog stays open for corrections.
            if (validationOK == false)
            {
                // Add results and show dialog
                var validationResultsDialog = new ValidationResultsDialog();
                validationResultsDialog.Owner = this;
                _themeController.AddWpfControl(validationResultsDialog, true);
                foreach (var dataValidationResult in _dataValidationResults)
                {
                    validationResultsDialog.ViewModel.ValidationResults.Add(new ValidationResultViewModel(dataValidationResult));
                }
                validationResultsDialog.ShowDialog();
            }
            else
            {
                // The password step runs only after validation passes; a false result leaves the
                // export dialog open.
                exportStarted = EnsurePassword();
            }
            if (validationOK)
            {
                if (exportStarted)
                {
                    // This true result is what makes the static ShowDialog create the job.
                    DialogResult = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// Returns true when no password is needed, when a server-forced password is applied, or
        /// when the user confirms the password dialog. It returns false only when that dialog
        /// closes without confirmation.
        /// </summary>
        private bool EnsurePassword()
        {
            if (_exportData.SmartClientPlayerFormatData.IncludeFormat == false)
            {
                return true;
            }
            if (_exportData.SmartClientPlayerFormatData.EncryptData == false)
            {
                return true;
            }

            var optionManager = _controllerManager.ApplicationController.OptionManager;
            var passwordOption = optionManager.GetOption(OptionId.ExportAudioVideoPassword) as StringOption;
            // get default password if supplied by server
            string defaultPassword = "";
            // A server value is used only when the option follows the server and is non-blank. It
            // is Base64-decoded and then decrypted with the shared password encryption
            // configuration.
            if (passwordOption != null && passwordOption.FollowServer != OptionBase.FollowServerType.NotFollowingServer && !String.IsNullOrWhiteSpace(passwordOption.Value))
            {
                EncryptionHelper e = new EncryptionHelper(EncryptionConfigurationHelper.PasswordEncryptionConfiguration);
                defaultPassword = e.DecryptStringData(Convert.FromBase64String(passwordOption.Value));
            }
            // Are we allowed to change password
            if (passwordOption != null && passwordOption.FollowServer == OptionBase.FollowServerType.Forced)
            {
                // When the server forces the option, its password is applied without asking the
                // user.
                _exportData.SmartClientPlayerFormatData.EncryptionPassword = defaultPassword;
                return true;
            }

            // Otherwise the user is prompted, with the server default or an empty string
            // prefilled.
            var passwordDialog = new PasswordDialog(defaultPassword);
            passwordDialog.Owner = this;
            _themeController.AddWpfControl(passwordDialog, true);
            var dialogResult = passwordDialog.ShowDialog();
            if (dialogResult == true && dialogResult.HasValue)
            {
                _exportData.SmartClientPlayerFormatData.EncryptionPassword = passwordDialog.Password;
                return true;
            }
            
            return false;            
        }

        private void LoadWindowStates()
        {
            // Loading window dimensions
            var state = Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.ExportDialogState) as DialogState;
            if (state != null)
            {
                // A stored size with zero width or height is ignored and the XAML size kept;
                // otherwise each value is truncated to a whole number.
                if (state.WindowSize.Height != 0 && state.WindowSize.Width != 0)
                {
                    Width = (int)state.WindowSize.Width;
                    Height = (int)state.WindowSize.Height;
                }
            }
        }

        /// <summary>
        /// Records the current actual size in the dialog state; with allowSaving it is handed over
        /// through SetState, otherwise through SetStateAsNonDirty.
        /// </summary>
        private void SaveStates(bool allowSaving)
        {
            // store export window dimensions
            var stateManager = Application.ControllerManager.ApplicationController.StateManager;
            var exportDialogState = stateManager.GetState(StateTypes.ExportDialogState) as DialogState;
            if (exportDialogState != null)
            {
                exportDialogState.WindowSize = new Size(ActualWidth, ActualHeight);
                if (allowSaving)
                {
                    stateManager.SetState(exportDialogState);
                }
                else
                {
                    stateManager.SetStateAsNonDirty(exportDialogState);
                }
            }
        }

        private void container_OnExpanded(object sender, EventArgs e)
        {
            // Collapses every container except the sender; any child that is not a FormatContainer
            // is skipped.
            foreach (UIElement element in _stackpanel.Children)
            {
                var container = element as FormatContainer;
                if (container != null && container != sender)
                {
                    container.Collapse();
                }
            }
        }

        #endregion

        #region Event handling

        private void Button_Cancel(object sender, RoutedEventArgs e)
        {
            // A false result makes the static ShowDialog skip job creation and persistence.
            DialogResult = false;
            Close();
        }

        private void Button_Start(object sender, RoutedEventArgs e)
        {
            HandleExportStart();
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // The Help command and the Help button open the same topic in the currently selected
            // language.
            OnlineHelp.ShowHelp(1132, null, LanguageControl.SelectedLanguage.Name);
        }

        private void Button_Help(object sender, RoutedEventArgs e)
        {
            OnlineHelp.ShowHelp(1132, null, LanguageControl.SelectedLanguage.Name);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // After the first render, the initial size goes through the non-dirty path; closing
            // then passes the final size through SetState.
            SaveStates(false);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SaveStates(true);
        }

        #endregion
    }
}
