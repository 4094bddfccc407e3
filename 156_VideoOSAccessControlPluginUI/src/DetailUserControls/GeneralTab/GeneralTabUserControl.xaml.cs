/*
 * Edits the general settings of one access control system: its enabled flag, name, description,
 * personalized login, plugin properties, and a read-only plugin version and configuration
 * timestamp. Init copies the manager's values into the controls, and each edit raises
 * ConfigurationChangedByUser only when the value differs from the one the manager holds.
 * ValidateConfiguration checks the form locally and, when needed, on the server through the
 * regular client. ApplyConfigurationToAccessControlSystemItem writes the form back but keeps the
 * stored password values. The refresh button can first validate, apply and force-save pending
 * edits, then opens a refresh window that uses the extended-timeout client; Init must run before
 * any other member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.AccessControl.Plugin.UI.Properties;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Util;
using static VideoOS.Platform.Util.SecurityAccess;
using MessageUtils = VideoOS.AccessControl.Plugin.UI.ModalDialog.Utils;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.GeneralTab
{
    public partial class GeneralTabUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// The system being edited, set by Init and read and written by every other method and
        /// handler.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;
        /// <summary>
        /// Used only by the refresh window, whose call needs a longer timeout than property
        /// validation.
        /// </summary>
        private AccessControlClient _accessControlClientExtendedTimeout;
        
        public System.Windows.Controls.UserControl WPFUserControl => this;
        /// <summary>
        /// Set from outside; it gates server-side validation and decides whether a refresh must
        /// first save pending edits.
        /// </summary>
        public bool SomeConfigarationChangesPending { get; set; }
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (a, b) => { };
        public event EventHandler ForceSaveConfiguration = (a, b) => { };

        public GeneralTabUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Compares references, so calling Init again with the same manager keeps the user's
            // unsaved edits. On a fresh control a null manager also returns here, because the
            // field starts out null.
            if (_accessControlSystemManager == accessControlSystemManager) return;
            if (accessControlClient == null) throw new ArgumentNullException("accessControlClient");
            if (accessControlClientExtendedTimeout == null) throw new ArgumentNullException("accessControlClientExtendedTimeout");

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;
            _accessControlClientExtendedTimeout = accessControlClientExtendedTimeout;
            
            _enabledCheckBox.IsChecked = _accessControlSystemManager.Enabled;
            _nameTextBox.Text = _accessControlSystemManager.Name;
            _descriptionTextBox.Text = _accessControlSystemManager.Description;

            // When the system does not support personalized login, the label and checkbox are
            // hidden instead of being filled.
            if (!AccessControlSystemConfigurationManager.Instance.GetPersonalizedLoginSupported(_accessControlSystemManager.Id))
            {
                _personalizedLoginEnabledTextBlock.Visibility = Visibility.Collapsed;
                _personalizedLoginEnabledCheckBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                _personalizedLoginEnabledCheckBox.IsChecked = _accessControlSystemManager.PersonalizedLoginEnabled;
            }

            var plugin = AccessControlSystemConfigurationManager.Instance.GetAccessControlPlugin(_accessControlSystemManager.PluginId);
            // The third format argument is ", " followed by VersionText, or empty when VersionText
            // is null or whitespace; VersionText "beta" adds ", beta", and a blank one adds
            // nothing.
            _pluginInfoTextBox.Text = string.Format(System.Globalization.CultureInfo.CurrentUICulture, VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.AccessControlPluginVersionString, plugin.Name, plugin.Version, (!string.IsNullOrWhiteSpace(plugin.VersionText) ? ", " + plugin.VersionText : string.Empty));
            // The stored timestamp is converted to local time and shown as the short date, a
            // space, then the short time; the refresh handler uses the same format.
            _configurationTimestampTextBox.Text = $"{accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortDateString()} {accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortTimeString()}";

            _propertiesUserControl.Init(plugin.PropertyDefinitions, accessControlSystemManager.Properties);
            // Removes any message left from validating a previously shown system.
            ClearValidationErrors();
        }


        public void Close()
        {
            ClearValidationErrors();
        }


        public void ApplyConfigurationToAccessControlSystemItem()
        {
            // A null checkbox state is written as false.
            _accessControlSystemManager.Enabled = _enabledCheckBox.IsChecked.GetValueOrDefault();
            _accessControlSystemManager.Name = _nameTextBox.Text;
            _accessControlSystemManager.Description = _descriptionTextBox.Text;
            _accessControlSystemManager.PersonalizedLoginEnabled = _personalizedLoginEnabledCheckBox.IsChecked.GetValueOrDefault();
            SetPropertiesWithoutOverridingPasswords();
        }

        /// <summary>
        /// Save the configuration, BUT keep the stored values of the password properties.
        /// If savig passwords that havent been changed, it will cause the need for server side validate
        /// due to login that uses incorrect password (*** is not valid password).
        /// </summary>
        private void SetPropertiesWithoutOverridingPasswords()
        {
            List<string> passwordProperties = GetPasswordPropertyNames();
            // Takes a snapshot by serializing the manager before SetProperties overwrites it, so
            // the previously stored password values can be restored afterwards.
            var enryptedConfiguration = new AccessControlSystemManager(_accessControlSystemManager.Id, _accessControlSystemManager.SerializeAccessControlSystem(), _accessControlSystemManager.AccessControlLicenseManager);
            _accessControlSystemManager.SetProperties(_propertiesUserControl.GetPropertyValues());

            
            // Revert the password properties to the previously stored values.
            _accessControlSystemManager.Properties.Where(x => passwordProperties.Contains(x.Key)).ForEach(x =>
            {
                // Every password property gets back its snapshot value, whatever was typed in the
                // editor. Single throws unless the snapshot has exactly one property with that
                // key.
                x.Value = enryptedConfiguration.Properties.Single(y => y.Key == x.Key).Value;
            });
        }

        public bool ValidateConfiguration()
        {
            // Checks run from cheapest to most expensive, and the first failure puts its message
            // in the error block and returns false.
            ClearValidationErrors();

            if (string.IsNullOrWhiteSpace(_nameTextBox.Text))
            {
                SetValidationError(VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.Message_NameCannotBeEmpty);
                return false;
            }

            foreach (var acSys in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            {
                // Skips this system by Id, then compares names with exact, case-sensitive
                // equality, so "Door" and "door" do not clash.
                if (acSys.Id != _accessControlSystemManager.Id && acSys.Name == _nameTextBox.Text)
                {
                    SetValidationError(string.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.Message_NameAlreadyUsed, acSys.Name));
                    return false;
                }
            }

            // Local validation.
            string errorText;
            // The property editor's own checks, made before any call to the server.
            if (!_propertiesUserControl.Validate(out errorText))
            {
                SetValidationError(errorText);
                return false;
            }

            if (!NeedsToValidateServerSide())
            {
                return true;
            }

            var request = new ValidateAccessControlSystemPropertiesParams()
            {
                AccessControlPluginId = _accessControlSystemManager.PluginId,
                Properties = _propertiesUserControl.GetPropertyValues().ToArray()
            };

            try
            {
                // Result blocks the UI thread until the server answers, and a faulted task throws
                // AggregateException into the catch below.
                var response = _accessControlClient.ValidateAccessControlSystemPropertiesAsync(request).Result;

                if (response == null)
                {
                    SetValidationError(VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.UnknownEventServerCommunicationError);
                    EnvironmentManager.Instance.Log(true, "GeneralTabUserControl", $"AccessControlClient.ValidateAccessControlSystemProperties() returned null response. Plugin id: {_accessControlSystemManager.PluginId}");
                    return false;
                }

                // The server's error text is shown as it is.
                if (!response.PropertyValidationResult.ValidatedOk)
                {
                    SetValidationError(response.PropertyValidationResult.ErrorText);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The shared handler logs the exception and decides whether it is expected.
                // Unexpected exceptions are rethrown with their stack intact; expected ones show a
                // generic communication error and fall through to return false.
                if (!AccessControlClientExceptionHandler.HandleException(ex, "GeneralTabUserControl", "AccessControlClient.ValidateAccessControlSystemProperties() exception."))
                {
                    throw;
                }
                SetValidationError(VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.EventServerCommunicationError);
            }

            return false;
        }

        /// <summary>
        /// Validate server-side only if some configuration is changed and no password field is left empty.
        /// If the configuration is changed and the password property stays unchanged, a validation with a *** value 
        /// as password will fail.
        /// </summary>
        private bool NeedsToValidateServerSide()
        {
            IEnumerable<VideoOS.Platform.Data.Property> properties = _propertiesUserControl.GetPropertyValues();
            var passwordFields = GetPasswordPropertyNames();
            
            // True when any password property has a null or empty value; for example, a Password
            // key with value "" makes this true.
            bool isPasswordEmpty = properties.Any(x => passwordFields.Contains(x.Key) && string.IsNullOrEmpty(x.Value));

            // The server is asked only when edits are pending and every password field has a
            // value; otherwise local validation alone decides.
            if (SomeConfigarationChangesPending && !isPasswordEmpty) return true;
            return false;
        }

        /// <summary>
        /// Recomputed on each call from the plugin's definitions, selecting the keys whose
        /// ValueType is "PasswordStringType".
        /// </summary>
        private List<string> GetPasswordPropertyNames() => AccessControlSystemConfigurationManager.Instance
            .GetAccessControlPlugin(_accessControlSystemManager.PluginId).PropertyDefinitions
            .Where(propDef => propDef.ValueType == "PasswordStringType")
            .Select(propDef => propDef.Key)
            .ToList();

        #region Event handlers

        private void _propertiesUserControl_OnValueChanged(object sender, EventArgs e)
        {
            ConfigurationChangedByUser(this, e);
        }
        private void _enabledCheckBox_OnCheckedChange(object sender, RoutedEventArgs e)
        {
            // Raises the event only when the new state differs from the stored one; switching back
            // to the stored value raises nothing.
            if (_enabledCheckBox.IsChecked.GetValueOrDefault() != _accessControlSystemManager.Enabled)
                ConfigurationChangedByUser(this, e);
        }
        private void _personalizedLoginEnabledCheckBox_OnCheckedChange(object sender, RoutedEventArgs e)
        {
            if (_personalizedLoginEnabledCheckBox.IsChecked.GetValueOrDefault() != _accessControlSystemManager.PersonalizedLoginEnabled)
                ConfigurationChangedByUser(this, e);
        }
        private void _nameTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke is compared with the stored name, so typing back the original text
            // raises no event.
            if (_nameTextBox.Text != _accessControlSystemManager.Name)
                ConfigurationChangedByUser(this, e);
        }
        private void _descriptionTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_descriptionTextBox.Text != _accessControlSystemManager.Description)
                ConfigurationChangedByUser(this, e);
        }

        private void _refreshConfigurationButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Users without edit rights get the standard not-allowed dialog and nothing is
            // refreshed.
            if (!AccessControlAdminPluginDefinition.HasAdminEditRights())
            {
                SecurityAccess.DifferentiatedAdministrationRights.ShowNotAllowedDialog();
                return;
            }

            if (SomeConfigarationChangesPending)
            {
                // Pending edits must be saved before a refresh; answering anything but Yes cancels
                // the refresh.
                var result = MessageUtils.ShowMessageYesNoButtons(VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.GeneralTabUserControl_SaveChangesTitle, VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.GeneralTabUserControl_SaveChangesMessage, null);
                if (result != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                // Validation may call the server, and on failure its specific message is left in
                // the error block behind this dialog.
                var isValid = ValidateConfiguration();
                if (!isValid)
                {
                    MessageUtils.ShowMessageOKButton(VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.GeneralTabUserControl_SettingsInvalidTitle, VideoOS.AccessControl.Plugin.Resources.Strings.StringResources.GeneralTabUserControl_SettingsInvalidMessage, null);
                    return;
                }

                ApplyConfigurationToAccessControlSystemItem();
                // Handlers of this event perform the save. If the pending flag is still set once
                // they return, the refresh is abandoned.
                ForceSaveConfiguration(this, new EventArgs());

                if (SomeConfigarationChangesPending)
                {
                    return;
                }

            }

            // The window receives the extended-timeout client and the same manager instance, so
            // anything it updates is seen here.
            var win = new RefreshConfigurationWindow(_accessControlClientExtendedTimeout)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                AccessControlSystemManager = _accessControlSystemManager
            };

            // Gives the modal window an owner, which CenterOwner needs in order to center it.
            AccessControlPluginItemManager.AddOwnerToModalWindow(win);

            win.ShowDialog();

            // The timestamp is redrawn only when the window reports that the configuration
            // changed.
            if (win.ConfigurationUpdated)
            {
                _configurationTimestampTextBox.Text = $"{_accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortDateString()} {_accessControlSystemManager.GetAcConfiguration().Timestamp.ToLocalTime().ToShortTimeString()}";
            }
        }
        #endregion

        #region Validation errors

        /// <summary>
        /// A single text block holds the error, so only one message shows at a time and a new one
        /// replaces the old.
        /// </summary>
        private void ClearValidationErrors()
        {
            _errorTextBlock.Text = string.Empty;
        }

        private void SetValidationError(string errorMessage)
        {
            _errorTextBlock.Text = errorMessage;
        }

        #endregion
    }
}
