/*
 * Drives the wizard page where the user sets a new password for the selected hardware.
 * NavigatingTo copies the wizard's selected hardware that supports password change into Items, and
 * marks the page valid only if any remain. The user can then remove entries with UnselectHardware.
 * Validate checks a typed password against character and length rules, then asks the confirmation
 * handler. NavigatingAway writes the remaining items back into the shared WizardData under its
 * lock and gives each device either a generated password or the typed one.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Common.Integration;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public sealed class PageViewModelChangeHardwarePassword : WizardPageBaseViewModel
    {
        /// <summary>
        /// Fallback limits for a device that reports no minimum or maximum. The maximum also caps
        /// every typed password.
        /// </summary>
        private const int MinPasswordLengthIfNotSpecified = 1;
        private const int MaxPasswordLengthIfNotSpecified = 64;
        private readonly WizardData m_data;
        private readonly IChangeHardwarePasswordConfirmationHandler m_confirmationHandler;
        private bool m_multiplePasswordChange;

        private bool m_autoGenerate = true;
        private string m_errorText;
        private ObservableCollection<ObjectDetailsViewModel> m_objectDetailsDataSource;
        private CommandDetails m_unselectHardwareCommand;

        /// <summary>
        /// Any change that leaves Items empty invalidates the page. This handler never sets the
        /// page back to Valid.
        /// </summary>
        private void OnItemsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (0 == Items.Count)
            {
                CurrentStatus = PageStatus.Invalid;
            }
        }

        public ObservableCollection<ObjectDetailsViewModel> Items => m_objectDetailsDataSource;

        public string ErrorText
        { 
            get { return m_errorText; }
            set
            {
                m_errorText = value;
                OnPropertyChanged(nameof(ErrorText));
                OnPropertyChanged(nameof(ErrorExists));
            }
        }
        public bool ErrorExists => !string.IsNullOrEmpty(ErrorText);

        /// <summary>
        /// AutoGenerate and TypeInPassword share one field; setting either one raises both names.
        /// </summary>
        public bool AutoGenerate
        {
            get
            {
                return m_autoGenerate;
            }
            set
            {
                m_autoGenerate = value;
                OnPropertyChanged(nameof(TypeInPassword));
                OnPropertyChanged(nameof(AutoGenerate));
            }
        }

        public bool TypeInPassword
        {
            get
            {
                return !AutoGenerate;
            }
            set
            {
                AutoGenerate = !value;
                OnPropertyChanged(nameof(AutoGenerate));
                OnPropertyChanged(nameof(TypeInPassword));
            }
        }

        public string NewPassword { get; set; } = string.Empty;

        public string ConfirmPassword { get; set; } = string.Empty;

        public bool MultiplePasswordChange => m_multiplePasswordChange;

        public CommandDetails UnselectHardwareCommand => m_unselectHardwareCommand;

        /// <summary>
        /// Recomputed from the current count on each read, so UnselectHardware raises it explicitly
        /// after removals.
        /// </summary>
        public string SelectedCamerasLabelText => string.Format(CultureInfo.InvariantCulture, Resources.Page_SetPassword_SelectedCameras_Count, Items.Count);

        internal PageViewModelChangeHardwarePassword(WizardData data, IChangeHardwarePasswordConfirmationHandler confirmationHandler, bool multiplePasswordChange)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (confirmationHandler == null) throw new ArgumentNullException(nameof(confirmationHandler));

            m_data = data;
            m_confirmationHandler = confirmationHandler;
            m_multiplePasswordChange = multiplePasswordChange;

            m_unselectHardwareCommand = new CommandDetails(new DelegateCommand(UnselectHardware));
        }

        protected override internal void NavigatingTo(WizardNavigatingArgs args)
        {
            // A fresh collection is built on each arrival, so earlier removals are replaced by the
            // current WizardData selection.
            m_objectDetailsDataSource = new ObservableCollection<ObjectDetailsViewModel>();
            m_objectDetailsDataSource.CollectionChanged += OnItemsCollectionChanged;
            
            // Devices without password change support are dropped here, so they never reach the
            // write-back in NavigatingAway.
            foreach (var hardwareObjectDetails in m_data.SelectedHardware)
                if(hardwareObjectDetails.PasswordChangeSupported)
                    m_objectDetailsDataSource.Add(new ObjectDetailsViewModel(hardwareObjectDetails, ObjectDetailsViewModel.ObjectType.Hardware));

            if(m_objectDetailsDataSource.Count > 0)
                CurrentStatus = PageStatus.Valid;
            else
                CurrentStatus = PageStatus.Invalid;
        }

        protected override internal void NavigatingAway(WizardNavigatingArgs args)
        {
            lock (m_data.SynchronizationObject)
            {
                // SelectedHardware is replaced by what remains in Items. Devices removed on this
                // page, or filtered out as unsupported, drop out of the wizard data.
                m_data.SelectedHardware.Clear();
                foreach (ObjectDetailsViewModel device in Items)
                {
                    m_data.SelectedHardware.Add(device.Details);
                }

                foreach (HardwareObjectDetails hardware in m_data.SelectedHardware)
                {
                    if (AutoGenerate)
                    {
                        // Each device gets its own generated password, built from its own length
                        // limits and requirements.
                        string password = m_data.PasswordGenerator.GeneratePassword(hardware.MinPasswordLength, hardware.MaxPasswordLength, hardware.PasswordRequirements);

                        hardware.NewPassword = password;
                    }
                    else
                    {
                        // In typed mode, every device receives the same password.
                        hardware.NewPassword = NewPassword;
                    }
                }

                // The typed password is cleared from this view model once it has been copied into
                // the details.
                NewPassword = string.Empty;
                ConfirmPassword = string.Empty;
            }
        }

        protected override internal bool Validate()
        {
            // Only typed passwords are checked. In auto-generate mode, validation goes straight to
            // confirmation.
            if (TypeInPassword)
            {
                // The mismatch check runs first, so two empty boxes pass it and then fail the
                // emptiness check.
                if (NewPassword != ConfirmPassword)
                {
                    ErrorText = Resources.Page_SetPassword_PasswordsDontMatch;
                    return false;
                }

                if (string.IsNullOrEmpty(NewPassword))
                {
                    ErrorText = Resources.Page_SetPassword_PasswordCannotBeEmpty;
                    return false;
                }

                // Example: a tab (0x09) or any non-ASCII letter lies outside 0x20 to 0x7e and is
                // rejected as non-printable. Space (0x20) and tilde (0x7e) pass.
                foreach (var character in NewPassword)
                {
                    // Disallow all controls
                    if (character < 0x20 || 0x7e < character)
                    {
                        ErrorText = Resources.Page_SetPassword_ValidationPrintableCharacters;
                        return false;
                    }

                    // Disallow forbidden special characters
                    if (PasswordRequirements.ExcludedPrintableCharacters.Any(c => c.Equals(character)))
                    {
                        ErrorText = Resources.Page_SetPassword_ValidationUnsupportedCharacter;
                        return false;
                    }
                }

                // Per-device limits and requirements are checked only when a single device is
                // being changed, and they are taken from the first item. For multiple changes they
                // are skipped, and only the general cap below limits length.
                if (!MultiplePasswordChange)
                {
                    if (Items.Any())
                    {
                        // Example: a device that reports no maximum is limited to 64 characters,
                        // and one that reports no minimum needs at least 1.
                        if (NewPassword.Length > (Items.First().Details.MaxPasswordLength ?? MaxPasswordLengthIfNotSpecified))
                        {
                            ErrorText = Resources.Page_SetPassword_ValidationTooLong;
                            return false;
                        }

                        if (NewPassword.Length < (Items.First().Details.MinPasswordLength ?? MinPasswordLengthIfNotSpecified))
                        {
                            ErrorText = Resources.Page_SetPassword_ValidationTooShort;
                            return false;
                        }

                        string validationText;
                        if (!ValidateWithPasswordRequirements(NewPassword, Items.ElementAt(0).Details.PasswordRequirements, out validationText))
                        {
                            ErrorText = validationText;
                            return false;
                        }
                    }
                }

                // Applies to every typed password, so even a device that allows more than 64
                // characters is capped at 64.
                if (NewPassword.Length > MaxPasswordLengthIfNotSpecified)
                {
                    ErrorText = Resources.Page_SetPassword_ValidationTooLong;
                    return false;
                }
            }

            // The error is cleared before confirmation, so a declined confirmation blocks the step
            // without showing any message.
            ErrorText = string.Empty;

            if (!m_confirmationHandler.Confirm())
            {
                return false;
            }

            return true;
        }

        private static bool ValidateWithPasswordRequirements(string newPassword, PasswordRequirements requirements, out string errorText)
        {
            errorText = null;

            // Maps each failed requirement to its message. Any other result, success included,
            // passes.
            switch (requirements.ValidatePassword(newPassword))
            {
                case PasswordValidationResult.NeedsDigits:
                    errorText = Resources.Page_SetPassword_ValidationNeedsDigits;
                    return false;
                case PasswordValidationResult.NeedsLowercase:
                    errorText = Resources.Page_SetPassword_ValidationNeedsLowercase;
                    return false;
                case PasswordValidationResult.NeedsUppercase:
                    errorText = Resources.Page_SetPassword_ValidationNeedsUppercase;
                    return false;
                case PasswordValidationResult.MissingRequiredCharacter:
                    errorText = Resources.Page_SetPassword_ValidationMissingRequiredCharacter;
                    return false;
                case PasswordValidationResult.UsesForbiddenCharacter:
                    errorText = Resources.Page_SetPassword_ValidationPresentForbiddenCharacter;
                    return false;
                default:
                    return true;
            }
        }

        void UnselectHardware(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));

            var hardware = obj as ObjectDetailsViewModel;

            // Removes every item that shares the chosen item's physical device credential, not
            // just the chosen item. The matches are copied to a list first so the collection is
            // not modified while it is being enumerated.
            foreach (ObjectDetailsViewModel objectDetailsViewModel in m_objectDetailsDataSource.Where(o => o.Details.UsesTheSamePhysicalDeviceCredentialAs(hardware.Details)).ToList())
            {
                m_objectDetailsDataSource.Remove(objectDetailsViewModel);
            }

            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(SelectedCamerasLabelText));
            // Each removal also fires OnItemsCollectionChanged, which likewise marks the page
            // Invalid once the collection is empty.
            if (0 == m_objectDetailsDataSource.Count)
            {
                CurrentStatus = PageStatus.Invalid;
            }
        }
    }
}
