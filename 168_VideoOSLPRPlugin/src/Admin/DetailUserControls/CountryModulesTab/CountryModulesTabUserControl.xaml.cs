/*
 * Edits which country modules a video source item uses, through a nested selection control that
 * does the display and license checks. Init checks its three arguments, then passes the nested
 * control a copy of the configured module names, the item's parent and object ids, the license
 * handler and any state saved by an earlier Close. Changes in the nested control come back through
 * the change handler, which can show a one-time performance warning and then signals the host.
 * Validation needs at least one module, unless the user confirms an empty list, and needs licenses
 * for every selected module. Apply writes the selection back into the item's config.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Admin.Controls;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.CountryModulesTab
{
    public partial class CountryModulesTabUserControl : IDetailUserControl
    {
        /// <summary>
        /// Warning threshold: the warning fires when the selection grows to 10 or more while the
        /// saved config has fewer than 10.
        /// </summary>
        private const uint _moduleCountWarningNumber = 10;

        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        private VideoSourceItem _videoSourceItem;
        private LicenseHandler _licenseHandler;
        /// <summary>
        /// Set after the warning is shown and never reset here, so each instance of this tab warns
        /// at most once.
        /// </summary>
        private bool _moduleCountWarningShown;
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (param0, param1) => { };
        public event EventHandler ForceSaveConfiguration = (param0, param1) => { };

        public CountryModulesTabUserControl()
        {
            InitializeComponent();
        }

        #region IDetailUserControl
        public UserControl WpfUserControl { get { return this; } }
        public bool ConfigurationChangesPending { get; set; }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler, object state)
        {
            if (pluginCommandClientWrapper == null)
                throw new ArgumentNullException("pluginCommandClientWrapper");
            if (videoSourceItem == null)
                throw new ArgumentNullException("videoSourceItem");
            if (licenseHandler == null)
                throw new ArgumentNullException("licenseHandler");

            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _videoSourceItem = videoSourceItem;
            _licenseHandler = licenseHandler;

            _selectCountryModulesUserControl.Init(_pluginCommandClientWrapper);
            // The config array is copied into a new list, so selection changes leave the config
            // alone until ApplyConfigurationToLprCameraItem runs; state is whatever an earlier
            // Close returned, or null.
            _selectCountryModulesUserControl.Show(new Collection<string>(_videoSourceItem.Config.CountryModules.ToList()), 
                _videoSourceItem.FQID.ParentId, _videoSourceItem.FQID.ObjectId , _licenseHandler, state);
        }

        public object Close()
        {
            // The nested control's state goes back to the host, which passes it to the next Init;
            // after the item is cleared, Apply and the change handler must not run.
            var state = _selectCountryModulesUserControl.Hide();
            _videoSourceItem = null;
            return state;
        }

        public void ApplyConfigurationToLprCameraItem()
        {
            // Replaces the whole configured module array with the current selection.
            _videoSourceItem.Config.CountryModules = _selectCountryModulesUserControl.SelectedCountryModules.ToArray();
        }

        public bool ValidateConfiguration()
        {
            // Country modules must be selected
            if (!_selectCountryModulesUserControl.SelectedCountryModules.Any())
            {
                // OK accepts an empty selection and passes validation; Cancel fails it.
                var result = MessageBox.Show(Strings.CountryModulesTab_NoCountryModulesSelectedMessageBoxMessage,
                                             Strings.CountryModulesTab_ValidationMessageBoxTitle,
                                             MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                return result == MessageBoxResult.OK;
            }

            // Multiple country modules may be selected but ALL licenses must be available
            if (!_selectCountryModulesUserControl.LicenseValid)
            {
                MessageBox.Show(Strings.CountryModulesTab_MissingCountryModulesLicensesMessageBoxMessage,
                                Strings.CountryModulesTab_ValidationMessageBoxTitle,
                                MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        private void _selectCountryModulesUserControl_OnSelectedCountryModulesChanged(object sender, EventArgs e)
        {
            // If the number of selected country modules is increased from below to at least
            // _moduleCountWarningNumber the user should be notified that this may influence performance
            // Only show this warning once
            if (_videoSourceItem.Config.CountryModules.Count() < _moduleCountWarningNumber && _selectCountryModulesUserControl.SelectedCountryModules.Count >= _moduleCountWarningNumber && !_moduleCountWarningShown)
            {
                MessageBox.Show(Strings.HighNumberOfCountryModulesWarning_Message, Strings.HighNumberOfCountryModulesWarning_Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                _moduleCountWarningShown = true;
            }
            // The host is told about every change, whether or not the warning was shown.
            ConfigurationChangedByUser(this, e);
        }
        #endregion
    }
}
