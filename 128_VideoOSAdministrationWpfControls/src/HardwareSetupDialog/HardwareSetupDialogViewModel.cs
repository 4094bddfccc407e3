/*
 * A WPF view model for a modal dialog in which the user ticks devices, enters a new user name and
 * password, and starts configuration of the selected devices. The constructor subscribes to each
 * device's PropertyChanged, so that selection changes keep the tri-state header checkbox and the
 * enabled state of the credential fields in step. Start shows the window, and Stop detaches the
 * device handlers. Configure validates the input, switches Mode to ApplyingChanges, resets
 * per-device progress and runs the model's configuration on a background task. Progress then comes
 * back through ReportProgress, which averages it under a lock; an average of 100 returns the
 * dialog to EditCredentials.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.HardwareSetupDialog
{
    // ReSharper disable UnusedAutoPropertyAccessor.Global
    // this is used by WPF

    public class HardwareSetupDialogViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Upper bounds checked during validation: a 33-character user name or a 29-character
        /// password fails with the too-long error.
        /// </summary>
        private const int MaxUserNameLength = 32;
        private const int MaxPasswordLength = 28;
        private double _progressBarValue;
        /// <summary>
        /// Windows Forms owner whose handle Start gives to the WPF window, so the dialog is
        /// parented to a non-WPF window.
        /// </summary>
        private readonly System.Windows.Forms.IWin32Window _owner;
        /// <summary>
        /// Created only in Start, so the close command depends on Start having run first.
        /// </summary>
        private WindowHardwareSetup _window;
        private readonly IHardwareSetupModel _hardwareSetupModel;

        /// <summary>
        /// Replaced as a whole on each configure run and read under _progressBarLock; its Count is
        /// the total shown in the completion text.
        /// </summary>
        private IDictionary<int, double> _runningTasksProgressDictionary;// deviceId + progress (for each running operation)

        /// <summary>
        /// Number of progress reports that reached 100; shown as the done count in the completion
        /// text and reset to 0 with the dictionary.
        /// </summary>
        private int _completedTasks;

        public ICommand CloseCommand { get; }
        public ICommand ConfigureCommand { get; }
        public ICommand HelpCommand { get; }

        public WindowHardwareSetup HardwareSetupWindow => _window;

        /// <summary>
        /// Closing is blocked while a configuration run is in progress.
        /// </summary>
        public bool IsCloseEnabled => Mode != DialogMode.ApplyingChanges;

        /// <summary>
        /// Configure needs at least one ticked device and no run in progress.
        /// </summary>
        public bool IsConfigureEnabled => Mode != DialogMode.ApplyingChanges && Devices
            .Any(x => x.Selected);

        public IList<HardwareSetupDevice> Devices => _hardwareSetupModel?.Devices;

        public string CompletionText
        {
            get => _completionText;
            set
            {
                _completionText = value;
                OnPropertyChanged(nameof(CompletionText));
            }
        }

        public string PageTitleText
        {
            get => _pageTitleText;
            set
            {
                _pageTitleText = value;
                OnPropertyChanged(nameof(PageTitleText));
            }
        }

        /// <summary>
        /// Besides Mode itself, the two enabled flags are raised because their getters return false
        /// whenever Mode is ApplyingChanges.
        /// </summary>
        public DialogMode Mode
        {
            get => _mode;
            set
            {
                if (value == _mode)
                {
                    return;
                }

                _mode = value;
                OnPropertyChanged(nameof(IsUserNameEnabled));
                OnPropertyChanged(nameof(IsPasswordEnabled));
                OnPropertyChanged(nameof(Mode));
            }
        }

        public string CompletionPercentageText
        {
            get => _completionPercentageText;

            set
            {
                _completionPercentageText = value;
                OnPropertyChanged(nameof(CompletionPercentageText));
            }
        }

        public bool ProgressBarVisible
        {
            get => _progressBarVisible;
            set
            {
                _progressBarVisible = value;
                OnPropertyChanged(nameof(ProgressBarVisible));
            }
        }

        public bool PasswordVisibilityToggle
        {
            get => _passwordVisibilityToggle;
            set
            {
                _passwordVisibilityToggle = value;
                OnPropertyChanged(nameof(PasswordVisibilityToggle));
            }
        }

        /// <summary>
        /// The stored value comes from CheckIsUserNameEnabled after each selection change; the
        /// getter overrides it to false during a run without changing it.
        /// </summary>
        public bool IsUserNameEnabled
        {
            get
            {
                if (Mode == DialogMode.ApplyingChanges)
                {
                    return false;
                }

                return _isUserNameEnabled;
            }

            set
            {
                if (value == _isUserNameEnabled)
                {
                    return;
                }

                _isUserNameEnabled = value;
                OnPropertyChanged(nameof(IsUserNameEnabled));
            }
        }

        public bool IsPasswordEnabled
        {
            get
            {
                if (Mode == DialogMode.ApplyingChanges)
                {
                    return false;
                }

                return _isPasswordEnabled;
            }

            set
            {
                if (value == _isPasswordEnabled)
                {
                    return;
                }

                _isPasswordEnabled = value;
                OnPropertyChanged(nameof(IsPasswordEnabled));
            }
        }

        /// <summary>
        /// Reaching 100 is what ends a run: the setter puts Mode back to EditCredentials and hides
        /// the bar. Values come from ReportProgress under its lock, so these notifications are
        /// raised on the reporting thread.
        /// </summary>
        public double ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                _progressBarValue = value;
                if (value >= 100)
                    // ensure that edit credentials block visible
                {
                    Mode = DialogMode.EditCredentials;
                    ProgressBarVisible = false;
                }
                OnPropertyChanged(nameof(ProgressBarValue));
            }
        }

        /// <summary>
        /// Tri-state header value: true or false is pushed down to every device, while null (mixed)
        /// only reflects the devices and changes none of them.
        /// </summary>
        public bool? AllSelected
        {
            get => _allSelected;
            set
            {
                if (value == _allSelected)
                {
                    return;
                }

                _allSelected = value;
                if (value != null)
                {
                    SetAllCheckBoxes((bool)value);
                }

                OnPropertyChanged(nameof(AllSelected));
            }
        }

        public bool IsHeaderCheckBoxEnabled
        {
            get => _isHeaderCheckBoxEnabled;
            set
            {
                if (value == _isHeaderCheckBoxEnabled)
                {
                    return;
                }

                _isHeaderCheckBoxEnabled = value;
                OnPropertyChanged(nameof(IsHeaderCheckBoxEnabled));
            }
        }

        public string NewUserName
        {
            get => _newUserName;
            set
            {
                _newUserName = value;
                OnPropertyChanged(nameof(NewUserName));
            }
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                _newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public string NewUserNameErrorText
        {
            get => _newUserNameErrorText;
            set
            {
                _newUserNameErrorText = value;
                OnPropertyChanged(nameof(NewUserNameErrorText));
                OnPropertyChanged(nameof(NewUserNameErrorExists));
            }
        }

        public string NewPasswordErrorText
        {
            get => _newPasswordErrorText;
            set
            {
                _newPasswordErrorText = value;
                OnPropertyChanged(nameof(NewPasswordErrorText));
                OnPropertyChanged(nameof(NewPasswordErrorExists));
            }
        }

        public string ConfirmPasswordErrorText
        {
            get => _confirmPasswordErrorText;
            set
            {
                _confirmPasswordErrorText = value;
                OnPropertyChanged(nameof(ConfirmPasswordErrorText));
                OnPropertyChanged(nameof(ConfirmPasswordErrorExists));
            }
        }

        public bool NewUserNameErrorExists => !string.IsNullOrEmpty(NewUserNameErrorText);
        public bool NewPasswordErrorExists => !string.IsNullOrEmpty(NewPasswordErrorText);
        public bool ConfirmPasswordErrorExists => !string.IsNullOrEmpty(ConfirmPasswordErrorText);

        /// <summary>
        /// Shows the ticked devices in brackets, e.g. "(3)"; raised by hand at the end of
        /// SetAllCheckBoxes and ComputeAllSelected because it has no field of its own.
        /// </summary>
        public string SelectedHardwareCount => string.Format(CultureInfo.CurrentCulture, "({0})", Devices.Count(x => x.Selected));

        /// <summary>
        /// Devices is enumerated straight away, so the model and its device list must exist when
        /// the dialog is built.
        /// </summary>
        public HardwareSetupDialogViewModel(System.Windows.Forms.IWin32Window owner, IHardwareSetupModel hardwareSetupModel)
        {
            _hardwareSetupModel = hardwareSetupModel;
            // ReSharper disable AccessToModifiedClosure
            Devices.ForEach(x => { x.PropertyChanged += HardwareSetupDeviceOnPropertyChanged; });// ReSharper restore AccessToModifiedClosure
            _owner = owner;
            // Set through the field, so no change notification is raised before any binding
            // exists.
            _pageTitleText = HardwareSetupStringResources.TextTitle;
            CloseCommand = new DelegateCommand(ExecuteCloseCommand, CanExecuteCloseCommand);
            ConfigureCommand = new DelegateCommand(ExecuteConfigureCommand, CanExecuteConfigureCommand);
            HelpCommand = new DelegateCommand(ExecuteHelpCommand);
            _progressBarVisible = false;
            _runningTasksProgressDictionary = new Dictionary<int, double>();
        }

        public void Start()
        {
            // The view model is its own DataContext, so every binding in the window resolves
            // against this instance.
            _window = new WindowHardwareSetup
            {
                DataContext = this
            };

            // The owner handle is assigned before the window is shown, so the window opens already
            // parented.
            new WindowInteropHelper(_window) { Owner = _owner.Handle };
            _window.ShowDialogWithHelpSuppressed();
        }

        public void Stop()
        {
            // Null-conditional so that Stop works even without a model, unlike the constructor.
            Devices?.ForEach(x => x.PropertyChanged -= HardwareSetupDeviceOnPropertyChanged);
        }

        private bool CanExecuteCloseCommand(object arg) => IsCloseEnabled;
        private void ExecuteCloseCommand(object obj) => _window.Close();

        private bool CanExecuteConfigureCommand(object arg)
        {
            if (!IsConfigureEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// On failed validation only the error texts change and the dialog stays in
        /// EditCredentials.
        /// </summary>
        private void ExecuteConfigureCommand(object parameters)
        {
            if (!Validate())
            {
                return;
            }

            Mode = DialogMode.ApplyingChanges;
            PageTitleText = HardwareSetupStringResources.TextOperationTitle;

            // Must come before UpdateCompletionText, because the text reads the new dictionary's
            // count and the reset counters.
            ResetProgressIndicators();
            UpdateCompletionText();

            // hardware preconfiguration is a potentially long operation in which we need to notify the caller - we start it as a Task
#pragma warning disable 4014
            Task.Run(() => _hardwareSetupModel.ConfigureAllSelectedHardwareAsync(NewUserName, NewPassword));
#pragma warning restore 4014
        }

        private static void ExecuteHelpCommand(object args)
        {
            CorporateHelp.Instance.ShowHelpTopic("HardwareSetupDialog_Link_General_Preconfigure_Hardware");
        }

        /// <summary>
        /// Selection changes recompute the header checkbox; status changes may clear the credential
        /// fields once every device is configured.
        /// </summary>
        private void HardwareSetupDeviceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(HardwareSetupDevice.Selected))
            {
                ComputeAllSelected();
            }

            if (args.PropertyName == nameof(HardwareSetupDevice.Status))
            {
                ClearAuthorizationData();
            }
        }

        private bool _passwordVisibilityToggle;
        private bool _allSelectedChanging; // this is to avoid change loops between all selected and individually selected
        private bool _isUserNameEnabled;
        private bool _isPasswordEnabled;
        private bool _progressBarVisible;
        /// <summary>
        /// The dialog opens in EditCredentials, with the header checkbox unticked and enabled.
        /// </summary>
        private DialogMode _mode = DialogMode.EditCredentials;
        private bool? _allSelected = false;
        private bool _isHeaderCheckBoxEnabled = true;
        private string _newUserName;
        private string _newPassword;
        private string _confirmPassword;
        private string _newUserNameErrorText;
        private string _newPasswordErrorText;
        private string _confirmPasswordErrorText;
        private string _completionText;
        private string _pageTitleText;
        private string _completionPercentageText;

        /// <summary>
        /// Sets every device to newState, except configured devices, which are always unticked:
        /// newState true over [Configured, not configured] gives [false, true]. While the guard is
        /// set, any Selected notification reaches ComputeAllSelected, which returns at once, so the
        /// loop does not feed back into AllSelected.
        /// </summary>
        private void SetAllCheckBoxes(bool newState)
        {
            if (_allSelectedChanging)
            {
                return;
            }

            try
            {
                _allSelectedChanging = true;

                foreach (var device in Devices)
                {
                    device.Selected = device.Status != HardwareSetupStatus.Configured && newState;
                }
            }
            finally
            {
                // Recomputed once after the loop, not per device, together with the count
                // notification.
                IsUserNameEnabled = CheckIsUserNameEnabled();
                IsPasswordEnabled = CheckIsPasswordEnabled();
                _allSelectedChanging = false;
                OnPropertyChanged(nameof(SelectedHardwareCount));
            }
        }

        /// <summary>
        /// Derives the header state from the devices, and the first matching test wins. [ticked,
        /// configured and unticked] gives true; [unticked, ticked] gives null. A list in which
        /// every device is configured and unticked matches the first test and gives true.
        /// </summary>
        private void ComputeAllSelected()
        {
            if (_allSelectedChanging)
            {
                return;
            }
            try
            {
                _allSelectedChanging = true;

                if (Devices.All(e => e.Selected || !e.Selected && e.Status == HardwareSetupStatus.Configured))
                {
                    // Setting AllSelected here calls SetAllCheckBoxes, which returns at once
                    // because the guard is set, so no device is changed.
                    AllSelected = true;
                }
                else if (Devices.All(e => !e.Selected))
                {
                    AllSelected = false;
                }
                else
                {
                    AllSelected = null;
                }
            }
            finally
            {
                IsUserNameEnabled = CheckIsUserNameEnabled();
                IsPasswordEnabled = CheckIsPasswordEnabled();
                _allSelectedChanging = false;
                OnPropertyChanged(nameof(SelectedHardwareCount));
            }
        }

        /// <summary>
        /// Shared by ResetProgressIndicators and ReportProgress, so a reset cannot interleave with
        /// a progress update coming from the background task.
        /// </summary>
        private readonly object _progressBarLock = new object();

        private void ResetProgressIndicators()
        {
            lock (_progressBarLock)
            {
                ProgressBarValue = 0;
                ProgressBarVisible = true;
                // Only ticked, not yet configured devices are tracked, each starting at 0.
                // ToDictionary throws if two such devices share a DeviceId.
                _runningTasksProgressDictionary = _hardwareSetupModel
                    .Devices
                    .Where(
                        device => device.Selected && device.Status != HardwareSetupStatus.Configured) // only consider selected device and remove currently configured ones
                    .ToDictionary(
                        device => device.DeviceId,
                        device => { return 0d; });
                _completedTasks = 0;
            }
        }

        private void UpdateCompletionText()
        {
            // Both strings are formatted from resource patterns: the percentage from
            // ProgressBarValue, and the count text from completed versus tracked devices.
            CompletionPercentageText = string.Format(CultureInfo.CurrentCulture, HardwareSetupStringResources.PreConfigurationProgressPercentageText, ProgressBarValue);
            CompletionText = string.Format(CultureInfo.CurrentCulture, HardwareSetupStringResources.PreConfigurationProgressText, _completedTasks, _runningTasksProgressDictionary.Count);
        }

        // this is used to notify the ViewModel about operation progress - so we can updated the status bar accordingly
        // note that calls to this method come from a separate thread, and must be managed carefully
        public void ReportProgress(int deviceId, double newValue)
        {
            // The same lock as the reset, so the dictionary and the counters are read and written
            // one thread at a time.
            lock (_progressBarLock)
            {
                double currentValue;
                if (_runningTasksProgressDictionary.TryGetValue(deviceId, out currentValue)) // only update active tasks; this handles the case where PreConfig operation continues to report progress after operation is completed
                {
                    _runningTasksProgressDictionary[deviceId] = newValue;
                    // The overall value is the plain mean of all tracked devices. With four
                    // devices, one report of 50 gives 12.5; it is rounded to two decimals, and
                    // only when every device reports 100 does the mean reach 100 and end the run.
                    ProgressBarValue = Math.Round(_runningTasksProgressDictionary.Values.Average(), 2);

                    if (newValue >= 100)
                    {
                        _completedTasks++;
                    }

                    UpdateCompletionText();
                }
            }
        }

        private void ValidateUserName()
        {
            // When the user name field is disabled, no check runs and any earlier error is
            // cleared.
            if (IsUserNameEnabled)
            {
                if (string.IsNullOrEmpty(NewUserName))
                {
                    NewUserNameErrorText = HardwareSetupStringResources.Validation_UserNameCannotBeEmpty;
                    return;
                }

                if (NewUserName.Length > MaxUserNameLength)
                {
                    NewUserNameErrorText = HardwareSetupStringResources.Validation_UserNameTooLong;
                    return;
                }

                foreach (var character in NewUserName)
                {
                    // Only characters from space to tilde pass, which is the printable ASCII
                    // range; a tab or an accented letter fails here.
                    if (character < ' ' || character > '~')
                    {
                        NewUserNameErrorText = HardwareSetupStringResources.Validation_PrintableCharacters;
                        return;
                    }

                    // Even printable characters are refused if they appear in the shared excluded
                    // set, which is also used for passwords.
                    if (PasswordRequirements.ExcludedPrintableCharacters.Any(c => c.Equals(character)))
                    {
                        NewUserNameErrorText = HardwareSetupStringResources.Validation_UserNamePresentForbiddenCharacter;
                        return;
                    }
                }
            }

            NewUserNameErrorText = string.Empty;
        }

        /// <summary>
        /// Same checks as the user name, in the same order, but always run, since every configure
        /// run sends a password.
        /// </summary>
        private void ValidateNewPassword()
        {
            if (string.IsNullOrEmpty(NewPassword))
            {
                NewPasswordErrorText = HardwareSetupStringResources.Validation_PasswordCannotBeEmpty;
                return;
            }

            // firmware definitions
            if (NewPassword.Length > MaxPasswordLength)
            {
                NewPasswordErrorText = HardwareSetupStringResources.Validation_PasswordTooLong;
                return;
            }

            foreach (var character in NewPassword)
            {
                if (character < ' ' || character > '~')
                {
                    NewPasswordErrorText = HardwareSetupStringResources.Validation_PrintableCharacters;
                    return;
                }

                if (PasswordRequirements.ExcludedPrintableCharacters.Any(c => c.Equals(character)))
                {
                    NewPasswordErrorText = HardwareSetupStringResources.Validation_PasswordPresentForbiddenCharacter;
                    return;
                }
            }

            NewPasswordErrorText = string.Empty;
        }

        /// <summary>
        /// A mismatch is reported only when NewPassword is non-empty, so an empty new password
        /// yields its own error and no mismatch error.
        /// </summary>
        private void ValidateConfirmPassword()
        {
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                ConfirmPasswordErrorText = HardwareSetupStringResources.Validation_PasswordCannotBeEmpty;
                return;
            }

            if (!string.IsNullOrEmpty(NewPassword) && NewPassword != ConfirmPassword)
            {
                ConfirmPasswordErrorText = HardwareSetupStringResources.Validation_PasswordsDontMatch;
                return;
            }

            ConfirmPasswordErrorText = string.Empty;
        }

        /// <summary>
        /// All three validators run without short-circuiting, so every field shows its error at the
        /// same time.
        /// </summary>
        private bool Validate()
        {
            ValidateUserName();
            ValidateNewPassword();
            ValidateConfirmPassword();

            return !NewUserNameErrorExists && !NewPasswordErrorExists && !ConfirmPasswordErrorExists;
        }

        /// <summary>
        /// The user name is needed only when some ticked device has no stored user name; if both
        /// ticked devices already have names, this gives false.
        /// </summary>
        private bool CheckIsUserNameEnabled()
        {
            return Devices
                .Where(x => x.Selected)
                .Any(x => string.IsNullOrEmpty(x.UserName));
        }

        /// <summary>
        /// A password is needed as soon as any device is ticked.
        /// </summary>
        private bool CheckIsPasswordEnabled()
        {
            return Devices
                .Any(x => x.Selected);
        }

        public enum DialogMode
        {
            ApplyingChanges,
            EditCredentials
        }

        /// <summary>
        /// While any device is still unconfigured, the entered credentials are kept and the header
        /// checkbox stays usable. When every device is configured, or the list is empty, the fields
        /// are cleared and the header checkbox is disabled.
        /// </summary>
        private void ClearAuthorizationData()
        {
            if (Devices.Any(d => d.Status != HardwareSetupStatus.Configured))
            {
                // at least one device not configured -> mixed setup
                IsHeaderCheckBoxEnabled = true;
                return;
            }

            NewUserName = string.Empty;
            NewPassword = string.Empty;
            ConfirmPassword = string.Empty;
            IsHeaderCheckBoxEnabled = false;
        }

    }
    // ReSharper restore UnusedAutoPropertyAccessor.Global
}
