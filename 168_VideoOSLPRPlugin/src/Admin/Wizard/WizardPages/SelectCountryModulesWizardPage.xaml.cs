/*
 * Lets the user choose country modules for an LPR server and carries the choice between visits to
 * the page. On each show, the user control gets a copy of CountryModules, the server id,
 * Guid.Empty, the license handler and the state saved at the last hide. On each hide, the
 * selection is copied back into the same CountryModules instance and the control's state is
 * stored. Next is enabled only when modules have loaded from the server, at least one is selected
 * and the license is valid.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.Admin.Controls;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for SelectCountryModulesWizardPage
    /// </summary>
    internal partial class SelectCountryModulesWizardPage
    {
        private readonly LicenseHandler _licenseHandler;
        private readonly Guid _lprServerId;

        /// <summary>
        /// Holds the opaque value returned by the control's Hide and passes it back to Show so the
        /// control can restore itself; it is null before the first hide.
        /// </summary>
        private object _state;


        public SelectCountryModulesWizardPage(PluginCommandClientWrapper pluginCommandClientWrapper, Guid lprServerId,
            LicenseHandler licenseHandler)
        {
            _licenseHandler = licenseHandler;
            _lprServerId = lprServerId;

            InitializeComponent();

            _selectCountryModulesUserControl.Init(pluginCommandClientWrapper);

            EnableBackwardNavigation = true;
            EnableForwardNavigation = false;
            EnableWizardCancellation = true;
        }

        public Collection<string> CountryModules { get; set; }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // The control receives a copy, so edits to the passed collection do not reach
            // CountryModules. CountryModules must be assigned before the page is shown.
            _selectCountryModulesUserControl.Show(new Collection<string>(CountryModules.ToList()), _lprServerId,
                Guid.Empty, _licenseHandler, _state);
            
            UpdateWizardNavigationButtons();
        }

        public override void PageHided(NavigationType navigationType)
        {
            // The collection is cleared and refilled rather than replaced, so a caller holding
            // this instance sees the new selection.
            CountryModules.Clear();
            foreach (string countryModule in _selectCountryModulesUserControl.SelectedCountryModules)
            {
                CountryModules.Add(countryModule);
            }

            _state = _selectCountryModulesUserControl.Hide();
        }

        private void _selectCountryModulesUserControl_OnSelectedCountryModulesChanged(object sender, EventArgs e)
        {
            UpdateWizardNavigationButtons();
        }

        private void _selectCountryModulesUserControl_OnCountryModulesLoadedFromServerChanged(object sender,
            EventArgs e)
        {
            UpdateWizardNavigationButtons();
        }

        private void UpdateWizardNavigationButtons()
        {
            // All three conditions are rechecked on every call, because either control event, as
            // well as PageShown, can change the outcome.
            if (_selectCountryModulesUserControl.CountryModulesLoadedFromServer &&
                _selectCountryModulesUserControl.SelectedCountryModules.Any() &&
                _selectCountryModulesUserControl.LicenseValid)
                EnableForwardNavigation = true;
            else
                EnableForwardNavigation = false;
        }
    }
}
