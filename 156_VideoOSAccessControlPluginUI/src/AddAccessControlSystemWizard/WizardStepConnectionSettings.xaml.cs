/*
 * Collects a display name, an access control plugin and that plugin's property values, and checks
 * them before they are written into the wizard's shared Model. Init fills the plugin combo box
 * from the configuration manager. Picking a plugin loads its property definitions into the
 * properties control. Edits to the name or the plugin choice recompute SettingsValidity, and
 * SettingsValidityChanged is raised only when the value actually changes. ValidateSettings runs
 * local checks first: the current validity, a unique name, and the properties control's own check.
 * It then asks the event server client to validate the properties and waits for the answer.
 * SaveSettings copies the accepted values into the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Step of AddAccessControlSystemWizard.
    /// Prompts user to choose name and connection settings of added access control system.
    /// </summary>
    public partial class WizardStepConnectionSettings : IWizardStep
    {
        #region Private fields

        /// <summary>
        /// Event server client used only by ValidateSettings for the server-side property check.
        /// </summary>
        private VideoOS.EventServer.Communication.AccessControl.AccessControlClient _accessControlClient;

        /// <summary>
        /// Model shared across wizard steps, assigned in Init and written in SaveSettings, so Init
        /// must run before SaveSettings.
        /// </summary>
        private Model _model;

        /// <summary>
        /// Set after the first Shown call, so later calls to Shown skip the initial validity
        /// computation and keep whatever state the change handlers have kept up since.
        /// </summary>
        private Boolean _shownBefore;

        #endregion

        #region Public properties

        /// <inheritdoc />
        public SettingsValidity SettingsValidity { get; set; }

        #endregion

        #region Public events

        /// <inheritdoc />
        public event EventHandler SettingsValidityChanged = (sender, e) => { };

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor of <see cref="WizardStepConnectionSettings"/>.
        /// </summary>
        public WizardStepConnectionSettings(
            VideoOS.EventServer.Communication.AccessControl.AccessControlClient accessControlClient)
        {
            InitializeComponent();

            _accessControlClient = accessControlClient;
        }

        /// <inheritdoc />
        public void Init(Model model)
        {
            _model = model;

            List<ComboBoxItem> items = new List<ComboBoxItem>();
            // One combo box item per registered plugin, with the plugin object kept in Tag so
            // later code can cast SelectedItem back to it.
            foreach (AccessControlPlugin accessControlPlugin in AccessControlSystemConfigurationManager.Instance
                .AccessControlPlugins)
            {
                items.Add(new ComboBoxItem
                {
                    Content = accessControlPlugin.Name,
                    Tag
                    = accessControlPlugin
                });
            }

            _accessControlPluginsComboBox.ItemsSource = items;
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task Shown(bool forwardNavigation)
        {
            ClearValidationErrors();
            _nameTextBox.Focus();
            if (_shownBefore)
            {
                return System.Threading.Tasks.Task.FromResult<object>(null);
            }

            // On the first showing, this makes SettingsValidity Invalid when the name is blank or
            // no plugin is selected, even if no change handler has fired yet.
            UpdateSettingsValidity();
            _shownBefore = true;
            return System.Threading.Tasks.Task.FromResult<object>(null);
        }

        /// <inheritdoc />
        public void Hided(bool forwardNavigation)
        {
        }

        /// <inheritdoc />
        public Boolean ValidateSettings()
        {
            ClearValidationErrors();

            // Invalid means the name is blank or no plugin is selected, and this early return
            // keeps the SelectedItem casts below from running on a null selection.
            if (SettingsValidity == SettingsValidity.Invalid)
            {
                return false;
            }

            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager
                .Instance.AccessControlSystems)
            {
                // Exact, case-sensitive comparison, so "Door" is rejected when "Door" exists but
                // accepted when only "door" exists.
                if (_nameTextBox.Text == accessControlSystemManager.Name)
                {
                    SetValidationError(string.Format(CultureInfo.InvariantCulture,
                        StringResources.Message_NameAlreadyUsed,
                        accessControlSystemManager.Name));
                    return false;
                }
            }

            // The properties control checks its own values before any server round trip is made.
            if (!_propertiesUserControl.Validate(out string errorText))
            {
                SetValidationError(errorText);
                return false;
            }

            ValidateAccessControlSystemPropertiesParams parameters =
                new ValidateAccessControlSystemPropertiesParams
                    {
                        AccessControlPluginId =
                            ((AccessControlPlugin) ((ComboBoxItem) _accessControlPluginsComboBox.SelectedItem).Tag)
                                .Id,
                        Properties = _propertiesUserControl.GetPropertyValues().ToArray()
                    };

            try
            {
                // Blocking on Result holds the calling thread until the server replies, and a
                // faulted task surfaces here as an exception handled by the catch below.
                ValidateAccessControlSystemPropertiesResp result = _accessControlClient
                    .ValidateAccessControlSystemPropertiesAsync(parameters).Result;
                if (result == null)
                {
                    SetValidationError(StringResources.UnknownEventServerCommunicationError);

                    EnvironmentManager.Instance.Log(true, nameof(WizardStepConnectionSettings),
                        "ValidateAccessControlSystemPropertiesAsync returned null reponse. Plugin id: " +
                        ((AccessControlPlugin) ((ComboBoxItem) _accessControlPluginsComboBox.SelectedItem).Tag)
                        .Id);

                    return false;
                }

                // The server rejected the values, and its error text is shown unchanged.
                if (!result.PropertyValidationResult.ValidatedOk)
                {
                    SetValidationError(result.PropertyValidationResult.ErrorText);

                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // HandleException reports whether it dealt with the exception. When it did not,
                // the exception is rethrown with its original stack. When it did, a generic
                // communication message is shown and execution falls through to return false.
                if (!AccessControlClientExceptionHandler.HandleException(
                    exception,
                    nameof(WizardStepConnectionSettings),
                    "AccessControlClient.ValidateAccessControlSystemProperties() exception. Plugin id: " +
                    ((AccessControlPlugin) ((ComboBoxItem) _accessControlPluginsComboBox.SelectedItem).Tag).Id))
                {
                    throw;
                }
                else
                {
                    SetValidationError(string.Format(CultureInfo.InvariantCulture,
                        StringResources
                            .Message_FailedToValidatePropertyWithErrorMessage,
                        StringResources.EventServerCommunicationError));
                }
            }

            return false;
        }

        /// <inheritdoc />
        public void SaveSettings()
        {
            _model.Name = _nameTextBox.Text;

            _model.AccessControlPlugin =
                (AccessControlPlugin) ((ComboBoxItem) _accessControlPluginsComboBox.SelectedItem)
                .Tag;
            // Clearing before AddRange makes a repeated save replace the earlier values instead of
            // appending to them.
            _model.Properties.Clear();

            _model.Properties.AddRange(_propertiesUserControl.GetPropertyValues());
        }

        #endregion

        #region Private methods

        private void ClearValidationErrors()
        {
            _errorTextBlock.Text = String.Empty;
        }

        private void SetValidationError(string errorMessage)
        {
            _errorTextBlock.Text = errorMessage;
        }

        private void _accessControlPluginsComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedItem = _accessControlPluginsComboBox.SelectedItem as ComboBoxItem;
            // A new plugin starts with an empty list of values, so anything entered for the
            // previously selected plugin is discarded.
            _propertiesUserControl.Init(((AccessControlPlugin) selectedItem.Tag).PropertyDefinitions, new List<VideoOS.Platform.Data.Property>());

            UpdateSettingsValidity();
        }

        private void _nameTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateSettingsValidity();
        }

        private void UpdateSettingsValidity()
        {
            // CallValidate means the cheap local checks passed and ValidateSettings must still be
            // called. A blank or whitespace-only name, or no plugin selected, turns the result
            // into Invalid.
            SettingsValidity newSettingsValidity = SettingsValidity.CallValidate;
            if (string.IsNullOrWhiteSpace(_nameTextBox.Text))
            {
                newSettingsValidity = SettingsValidity.Invalid;
            }
            if (_accessControlPluginsComboBox.SelectedItem == null)
            {
                newSettingsValidity = SettingsValidity.Invalid;
            }

            // The event fires only on a real change. Typing a second character into a valid name
            // keeps CallValidate and raises nothing.
            if (SettingsValidity != newSettingsValidity)
            {
                SettingsValidity = newSettingsValidity;
                SettingsValidityChanged(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Gives the name box focus when the control first loads, in addition to the focus set on
        /// each Shown call.
        /// </summary>
        private void WizardStepConnectionSettings_OnLoaded(object sender, RoutedEventArgs e)
        {
            _nameTextBox.Focus();
        }
    }
}
