/*
 * Backs the create-export dialog by copying the editable export settings out of the shared
 * ExportData into a private working model, exposing them as bindable properties and re-running
 * validation on each real change. Each validation pass writes the working model into ExportData,
 * asks the validator, then rolls ExportData back from a snapshot taken at construction. ExportData
 * keeps the user's edits only when CreateExport succeeds. Options read from the option manager can
 * force the destination, the custom export path and the global comment, and forced options disable
 * the matching controls. CreateExport also selects an available export name, runs full validation
 * and, for encrypted player exports, gets a password.
 */
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Plugin.Export.Password;
using VideoOS.RemoteClient.Plugin.Export.Views;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public class CreateExportDialogViewModel : ViewModelBase
    {
        private readonly IOptionManager _optionManager;
        private readonly IOpticalMediaProvider _opticalMediaProvider;
        private readonly IExportDataValidator _exportDataValidator;
        private readonly ExportData _exportData;
        /// <summary>
        /// Snapshot of the incoming settings that is never edited afterwards. It is applied back to
        /// _exportData after every inline validation and after a failed CreateExport to undo the
        /// temporary writes.
        /// </summary>
        private readonly CreateExportDialogModel _backupModel;
        /// <summary>
        /// Working copy that every bound property reads and writes. It reaches _exportData only
        /// through ApplyTo.
        /// </summary>
        private readonly CreateExportDialogModel _model;
        /// <summary>
        /// Computed once in the constructor and reused by every path-length check in
        /// InlineValidate.
        /// </summary>
        private readonly int _maximumAllowedExportPath;
        private string _baseExportNameValidationMessage;
        private string _exportPathValidationMessage;
        private string _combinedValidationMessage;
        private DelegateCommand _browseCommand;

        public delegate void OpenBrowseDialogDelegate();

        /// <summary>
        /// Assigned by the view. BrowseCommand does nothing while this is null.
        /// </summary>
        public OpenBrowseDialogDelegate OpenBrowseDialog = null;

        /// <summary>
        /// Captured once in the constructor, while BuildOpticalRecordersList queries the provider
        /// again on its own.
        /// </summary>
        private bool OpticalRecordingPrerequisitesAreSatisfied { get; }
        public ObservableCollection<OpticalMediaRecorderViewModel> OpticalMediaRecorders { get; } = new ObservableCollection<OpticalMediaRecorderViewModel>();

        public CreateExportDialogViewModel([NotNull]IOptionManager optionManager, [NotNull]IOpticalMediaProvider opticalMediaProvider, [NotNull]IExportDataValidator exportDataValidator, [NotNull]ExportData exportData)
        {
            optionManager.NullCheck(nameof(optionManager));
            opticalMediaProvider.NullCheck(nameof(opticalMediaProvider));
            exportDataValidator.NullCheck(nameof(exportDataValidator));
            exportData.NullCheck(nameof(exportData));

            _optionManager = optionManager;
            _opticalMediaProvider = opticalMediaProvider;
            _exportDataValidator = exportDataValidator;
            _exportData = exportData;

            _backupModel = new CreateExportDialogModel(_exportData);
            _model = new CreateExportDialogModel(_exportData);

            // A default name replaces only a null or blank saved name. Any non-blank saved name is
            // kept as is.
            if (String.IsNullOrWhiteSpace(_model.BaseExportName))
            {
                _model.BaseExportName = ExportDataHelper.GetDefaultExportName();
            }

            OpticalRecordingPrerequisitesAreSatisfied = _opticalMediaProvider.IsPrerequisitesSatisfied;
            // Must run before the HasRecorders test below, because BuildOpticalRecordersList is
            // what sets HasRecorders.
            DetectRecorders();

            if (IsExportingToForced)
            {
                // With a forced destination, ToDisk or Both switches the path export on.
                // ToMediaBurner switches it off.
                _model.ExportToPath = ExportTo == OptionDestinationTypes.ToDisk || ExportTo == OptionDestinationTypes.Both;
            }

            if (OpticalRecordingPrerequisitesAreSatisfied && HasRecorders)
            {
                if (IsExportingToForced)
                {
                    _model.ExportToOptics = ExportTo == OptionDestinationTypes.ToMediaBurner || ExportTo == OptionDestinationTypes.Both;
                }
            }
            else
            {
                // Without the prerequisites or a real recorder, optics is switched off even if the
                // saved data or a forced option asked for it. The user then has to pick the path
                // destination to pass the destination check.
                _model.ExportToOptics = false;
            }

            // Taken from _exportData before any working-model values have been applied to it.
            _maximumAllowedExportPath = _exportDataValidator.GetMaximumAllowedExportPathLength(_exportData);

            // Fills in the validation messages and CanCreateExport before the user edits anything.
            InlineValidate();
        }

        public string BaseExportName
        {
            get => _model.BaseExportName;
            set
            {
                // SetProperty returns true only when the value actually differed, so validation
                // runs only on real changes.
                if (SetProperty(() => _model.BaseExportName, val => _model.BaseExportName = val, value))
                {
                    InlineValidate();
                }
            }
        }

        public string BaseExportNameValidationMessage
        {
            get => _baseExportNameValidationMessage;
            set => SetProperty(ref _baseExportNameValidationMessage, value);
        }

        public string ExportPath
        {
            get => _model.ExportPath;
            set
            {
                if (SetProperty(() => _model.ExportPath, val => _model.ExportPath = val, value))
                {
                    InlineValidate();
                }
            }
        }

        public string ExportPathValidationMessage
        {
            get => _exportPathValidationMessage;
            set => SetProperty(ref _exportPathValidationMessage, value);
        }

        public string CombinedValidationMessage
        {
            get => _combinedValidationMessage;
            set => SetProperty(ref _combinedValidationMessage, value);
        }

        /// <summary>
        /// A null or empty message means that check passed, so export is allowed only when all
        /// three messages are empty.
        /// </summary>
        public bool CanCreateExport => (string.IsNullOrEmpty(BaseExportNameValidationMessage) && string.IsNullOrEmpty(ExportPathValidationMessage) && string.IsNullOrEmpty(CombinedValidationMessage));

        public bool ExportToPath
        {
            get => _model.ExportToPath;
            set
            {
                if (SetProperty(() => _model.ExportToPath, val => _model.ExportToPath = val, value))
                {
                    // ChangingExportPathIsAllowed is computed from ExportToPath, so its binding is
                    // refreshed here.
                    OnPropertyChanged(nameof(ChangingExportPathIsAllowed));
                    InlineValidate();
                }
            }
        }

        public string ProjectComment
        {
            get => _model.ProjectComment;
            set => SetProperty(() => _model.ProjectComment, val => _model.ProjectComment = val, value);
        }

        public string ProjectCommentLabel => string.Format(CultureInfo.CurrentCulture, Properties.Strings.CreateExportDialog_ProjectCommentLabel, OemResourceController.Instance.ProductNameWithoutCompany);

        public bool AlwaysIncludeThisProjectComment
        {
            get => _model.AlwaysIncludeThisProjectComment;
            set => SetProperty(() => _model.AlwaysIncludeThisProjectComment, val => _model.AlwaysIncludeThisProjectComment = val, value);
        }

        public string AlwaysIncludeThisProjectCommentToggleLabel => string.Format(CultureInfo.CurrentCulture, Properties.Strings.CreateExportDialog_AlwaysIncludeThisProjectCommentToggle, OemResourceController.Instance.ProductNameWithoutCompany);

        public OpticalMediaRecorderViewModel SelectedOpticalMediaRecorder
        {
            // The selection is derived from the stored drive letter and is null when no listed
            // recorder has that letter.
            get => OpticalMediaRecorders.FirstOrDefault(x => x.DriveLetter == _model.OpticalRecorderDriveLetter);
            set
            {
                if (_model != null)
                {
                    // Notifies only on an actual change. Both property names are raised because
                    // they read the same model field, and a null value clears the stored letter.
                    if (_model.OpticalRecorderDriveLetter != value?.DriveLetter)
                    {
                        _model.OpticalRecorderDriveLetter = value?.DriveLetter;
                        OnPropertyChanged(nameof(SelectedOpticalMediaRecorder));
                        OnPropertyChanged(nameof(OpticalRecorderDriveLetter));
                    }
                }
            }
        }

        /// <summary>
        /// Set only by BuildOpticalRecordersList and left false when the prerequisites are not met.
        /// </summary>
        public bool HasRecorders { get; private set; }
        public bool ExportToOptics
        {
            get => _model.ExportToOptics;
            set
            {
                if (SetProperty(() => _model.ExportToOptics, val => _model.ExportToOptics = val, value))
                {
                    // The drop-down's enabled state depends on ExportToOptics.
                    OnPropertyChanged(nameof(OpticalRecorderDropDownIsEnabled));
                    InlineValidate();
                }
            }
        }

        public string OpticalRecorderDriveLetter
        {
            get => _model.OpticalRecorderDriveLetter;
            set
            {
                if (SetProperty(() => _model.OpticalRecorderDriveLetter, val => _model.OpticalRecorderDriveLetter = val, value))
                {
                    // Keeps the selected item in step with a drive letter set directly.
                    OnPropertyChanged(nameof(SelectedOpticalMediaRecorder));
                }
            }
        }

        public bool ProjectCommentVisible => _exportData.SmartClientPlayerFormatIncludedAndAvailable;
        public bool ProjectCommentEnabled => !IsGlobalCommentForced;
        public bool ExportToPathCheckBoxIsEnabled => !IsExportingToForced;
        /// <summary>
        /// For example, with ExportToPath on, a forced custom path and ExportPathType Custom give
        /// false. The same forced option with ExportPathType Default gives true.
        /// </summary>
        public bool ChangingExportPathIsAllowed => ExportToPath && (!IsCustomExportPathForced || !(ExportPathType == OptionExportPath.Custom));
        public bool OpticalRecorderCheckBoxIsEnabled => OpticalRecordingPrerequisitesAreSatisfied && HasRecorders && !IsExportingToForced;

        /// <summary>
        /// When the destination is forced, the drop-down is enabled only if the forced value
        /// includes the burner. The optics box must also be checked.
        /// </summary>
        public bool OpticalRecorderDropDownIsEnabled => OpticalRecordingPrerequisitesAreSatisfied && HasRecorders
                                                        && (!IsExportingToForced
                                                            || (IsExportingToForced && (ExportTo == OptionDestinationTypes.ToMediaBurner || ExportTo == OptionDestinationTypes.Both)))
                                                        && ExportToOptics;

        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        public DelegateCommand BrowseCommand => _browseCommand ?? (_browseCommand = new DelegateCommand(obj => OpenBrowseDialog?.Invoke()));

        /// <summary>
        /// Validation works on _exportData itself, so the working model is applied first and the
        /// backup is applied afterwards. The previous full export name is also saved here and put
        /// back at the end.
        /// </summary>
        private void InlineValidate()
        {
            var originalFullExportName = _exportData.ExportName;
            _model.ApplyTo(_exportData);
            // Sets the export name to the base name, so the validators check the name the user
            // typed rather than a previously selected full name.
            _exportData.SetExportName(_exportData.BaseExportName);

            var validationResult = _exportDataValidator.ValidateBaseExportName(_exportData);
            BaseExportNameValidationMessage = validationResult != ValidationResult.OK ? _exportDataValidator.GetSimpleErrorMessage(validationResult) : null;

            // The path name is checked only when exporting to a path. Otherwise its message is
            // cleared so it cannot block export.
            if (ExportToPath)
            {
                validationResult = _exportDataValidator.ValidateExportPathName(_exportData);
                ExportPathValidationMessage = validationResult != ValidationResult.OK ? _exportDataValidator.GetSimpleErrorMessage(validationResult) : null;
            }
            else
            {
                ExportPathValidationMessage = null;
            }

            string combinedValidationMessage = null;

            // If neither destination is chosen, DestinationRequired is reported. If the path is
            // chosen, the path length is checked against the stored maximum. If only optics is
            // chosen, the combined message stays null.
            if (!ExportToPath && !ExportToOptics)
            {
                combinedValidationMessage = _exportDataValidator.GetSimpleErrorMessage(ValidationResult.DestinationRequired);
            }
            else if (ExportToPath)
            {
                validationResult = _exportDataValidator.ValidateExportPathLength(_exportData, _maximumAllowedExportPath);
                combinedValidationMessage = validationResult != ValidationResult.OK ? _exportDataValidator.GetSimpleErrorMessage(validationResult) : null;
            }

            CombinedValidationMessage = combinedValidationMessage;

            // Undoes the temporary writes so that editing alone never changes the caller's
            // ExportData.
            _backupModel.ApplyTo(_exportData);
            _exportData.SetExportName(originalFullExportName);

            // CanCreateExport is computed rather than stored, so its change must be announced
            // explicitly.
            OnPropertyChanged(nameof(CanCreateExport));
        }

        /// <summary>
        /// Returns true with the working model left applied to _exportData. On any failure it
        /// restores the backup and returns false.
        /// </summary>
        public bool CreateExport()
        {
            InlineValidate();

            if (!CanCreateExport)
            {
                return false;
            }

            var exitWithFalse = false;
            // This write is kept on success and undone on failure at the end of the method.
            _model.ApplyTo(_exportData);

            // Name selection runs first, and full validation runs only if a usable name was found.
            // Either failure is shown with the detailed message text.
            var validationResult = ExportDataHelper.TrySelectAvailableExportName(_exportData, _exportDataValidator);
            if (validationResult == ValidationResult.OK)
            {
                validationResult = _exportDataValidator.ValidateExportDataFull(_exportData, _optionManager);
            }

            if (validationResult != ValidationResult.OK)
            {
                string exportValidationMessage = _exportDataValidator.GetErrorMessage(validationResult);

                VideoOSMessageBox.Show(System.Windows.Application.Current.MainWindow, Properties.Strings.ExportDialogTitle, 
                    null, exportValidationMessage, VideoOSMessageBox.Buttons.Ok, VideoOSMessageBox.ResultButtons.OK,
                    new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Alert, Appearance = VideoOSIconBuiltInSource.Appearances.Default });
                exitWithFalse = true;
            }
            else if (!EnsurePassword())
            {
                exitWithFalse = true;
            }

            if (exitWithFalse)
            {
                _backupModel.ApplyTo(_exportData);
                return false;
            }

            return true;
        }

        private void DetectRecorders()
        {
            BuildOpticalRecordersList();
            SelectPreferredRecorder();
        }

        /// <summary>
        /// Fills the drop-down. When recorders cannot be used, a placeholder entry is listed
        /// instead, so the list is never empty.
        /// </summary>
        private void BuildOpticalRecordersList()
        {
            if (_opticalMediaProvider.IsPrerequisitesSatisfied)
            {
                HasRecorders = true;
                OpticalMediaRecorders.Clear();
                _opticalMediaProvider.DetectRecorders();

                foreach (var recorder in _opticalMediaProvider.DetectedRecorders)
                {
                    OpticalMediaRecorders.Add(recorder);
                }

                if (OpticalMediaRecorders.Count == 0)
                {
                    OpticalMediaRecorders.Add(OpticalMediaRecorderViewModel.BuildNoRecordersDetectedViewModel());
                    // The list holds only the "no recorders" placeholder, so optics controls stay
                    // disabled.
                    HasRecorders = false;
                }
            }
            else
            {
                OpticalMediaRecorders.Add(OpticalMediaRecorderViewModel.BuildOpticalRecorderSoftwareNotInstalledViewModel());
            }
        }

        /// <summary>
        /// A recorder whose drive letter matches the saved one, ignoring case, wins. Otherwise the
        /// first recorder with a non-empty letter is chosen. For example, saved "e" with recorders
        /// D and E selects E, and saved "F" selects D.
        /// </summary>
        private void SelectPreferredRecorder()
        {
            // A null saved letter becomes empty, so Equals below never compares against null.
            var savedDriveLetter = _exportData.OpticalRecorderDriveLetter ?? "";
            var preferredDriveLetter = "";

            foreach (var recorder in OpticalMediaRecorders)
            {
                if (recorder != null)
                {
                    if (savedDriveLetter.Equals(recorder.DriveLetter, StringComparison.OrdinalIgnoreCase))
                    {
                        preferredDriveLetter = recorder.DriveLetter;
                        break;
                    }
                    
                    if (string.IsNullOrEmpty(preferredDriveLetter))
                    {
                        preferredDriveLetter = recorder.DriveLetter;
                    }
                }
            }

            _model.OpticalRecorderDriveLetter = preferredDriveLetter;
        }

        /// <summary>
        /// True only when the destination option exists as an EnumOption whose FollowServer is
        /// Forced. A missing option counts as not forced.
        /// </summary>
        private bool IsExportingToForced
        {
            get
            {
                var enumOption = _optionManager.GetOption(OptionId.ExportDestinationType) as Application.Data.Options.EnumOption;
                if (enumOption != null && enumOption.FollowServer == Application.Data.Options.OptionBase.FollowServerType.Forced)
                {
                    return true;
                }

                return false;
            }
        }

        private OptionDestinationTypes ExportTo
        {
            get
            {
                var option = _optionManager.GetOption(OptionId.ExportDestinationType) as Application.Data.Options.EnumOption;
                if (option != null)
                {
                    // Unboxes the option value as the destination enum. Both is assumed when the
                    // option is missing or not an EnumOption.
                    return (OptionDestinationTypes)(object)option.Value;
                }

                return OptionDestinationTypes.Both;
            }
        }

        private OptionExportPath ExportPathType
        {
            get
            {
                var option = _optionManager.GetOption(OptionId.ExportPath) as Application.Data.Options.EnumOption;
                if (option != null)
                {
                    return (OptionExportPath)(object)option.Value;
                }

                // Default is assumed when the option is missing or not an EnumOption.
                return OptionExportPath.Default;
            }
        }

        private bool IsCustomExportPathForced
        {
            get
            {
                var customExportPathOption = _optionManager.GetOption(OptionId.CustomExportPath) as Application.Data.Options.StringOption;

                if (customExportPathOption != null && customExportPathOption.FollowServer == Application.Data.Options.OptionBase.FollowServerType.Forced)
                {
                    return true;
                }

                return false;
            }
        }

        private bool IsGlobalCommentForced
        {
            get
            {
                var globalCommentOption = _optionManager.GetOption(OptionId.ExportSmartClientPlayerGlobalCommentsContent) as Application.Data.Options.StringOption;

                if (globalCommentOption != null && globalCommentOption.FollowServer == Application.Data.Options.OptionBase.FollowServerType.Forced)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true without asking when the player format is absent or not encrypted. A forced,
        /// non-blank option password is used silently. Otherwise a dialog asks for the password,
        /// prefilled from the option when the option is not Disabled and not blank. A cancelled
        /// dialog returns false.
        /// </summary>
        private bool EnsurePassword()
        {
            if (!_exportData.SmartClientPlayerFormatIncludedAndAvailable)
            {
                return true;
            }

            if (!_exportData.SmartClientPlayerFormatData.EncryptData)
            {
                return true;
            }

            // Minimum length handed to the password dialog's requirements.
            var passwordRequirements = new PasswordRequirements { MinimumLength = 8 };
            PasswordDialogViewModel model;

            var option = _optionManager.GetOption(OptionId.ExportSmartClientPlayerEncryptPassword) as Application.Data.Options.StringOption;

            if (option != null && option.FollowServer != Application.Data.Options.OptionBase.FollowServerType.Disabled && !string.IsNullOrWhiteSpace(option.Value))
            {
                var password = option.Value;

                if (option.FollowServer == Application.Data.Options.OptionBase.FollowServerType.Forced && !string.IsNullOrWhiteSpace(password))
                {
                    _exportData.SmartClientPlayerFormatData.EncryptionPassword = password;
                    return true;
                }

                model = new PasswordDialogViewModel(password, passwordRequirements);
            }
            else
            {
                model = new PasswordDialogViewModel(passwordRequirements);
            }

            var dialog = new PasswordDialog(model) { Owner = System.Windows.Application.Current.MainWindow };

            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true stores the password and
            // counts as success.
            if (result == true)
            {
                _exportData.SmartClientPlayerFormatData.EncryptionPassword = model.Password1;
            }

            return result == true;
        }

        /// <summary>
        /// Plain holder of the dialog's editable fields. The constructor reads them from an
        /// IExportData, and ApplyTo writes them back to an ExportData.
        /// </summary>
        private class CreateExportDialogModel
        {
            public string BaseExportName { get; set; }
            public string ProjectComment { get; set; }
            public bool AlwaysIncludeThisProjectComment { get; set; }

            public bool ExportToPath { get; set; }
            public string ExportPath { get; set; }

            public bool ExportToOptics { get; set; }
            public string OpticalRecorderDriveLetter { get; set; }

            public CreateExportDialogModel([NotNull] IExportData exportData)
            {
                exportData.NullCheck(nameof(exportData));

                BaseExportName = exportData.BaseExportName;

                ExportToPath = exportData.ExportToPath;
                ExportPath = exportData.ExportPath;

                ExportToOptics = exportData.ExportToOptics;
                OpticalRecorderDriveLetter = exportData.OpticalRecorderDriveLetter;

                // Takes the text of the first comment flagged as the project comment. It is null
                // when the format data, its comments or such a comment is missing.
                ProjectComment = exportData.SmartClientPlayerFormatData?.Comments?.FirstOrDefault(c => c.IsProjectComment)?.Text;
                AlwaysIncludeThisProjectComment = exportData.SmartClientPlayerFormatData?.AlwaysIncludeThisProjectComment ?? false;
            }

            public void ApplyTo([NotNull] ExportData exportData)
            {
                exportData.NullCheck(nameof(exportData));

                exportData.BaseExportName = BaseExportName;

                exportData.ExportToPath = ExportToPath;
                exportData.ExportPath = ExportPath;

                exportData.ExportToOptics = ExportToOptics;
                exportData.OpticalRecorderDriveLetter = OpticalRecorderDriveLetter;

                // Without format data the comment settings are not written. Without an existing
                // project comment the edited text is dropped rather than added as a new comment.
                if (exportData.SmartClientPlayerFormatData != null)
                {
                    var projectComment = exportData.SmartClientPlayerFormatData.Comments?.FirstOrDefault(c => c.IsProjectComment);
                    if (projectComment != null)
                    {
                        projectComment.Text = ProjectComment;
                    }

                    exportData.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment = AlwaysIncludeThisProjectComment;
                }
            }
        }
    }
}
