/*
 * Holds one row of the license plate styles tab, pairing a country code with a plate style code,
 * its description and the chosen alias. The alias setter puts the placeholder alias given at
 * construction in place of null. It records in HasChanged whether a real alias was assigned, and
 * raises AliasChanged for each non-null assignment. The constructor writes the first alias
 * straight to the field, so building a row neither marks it changed nor raises the event.
 */
using System;
using VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesTab.ViewModels
{
    internal sealed class FlatCountryWithLicensePlateStylesViewModel : ViewModelBase
    {
        private string _licensePlateStyleCode;
        private string _countryCode;
        private LicensePlateStyleAliasViewModel _licensePlateStyleAlias;
        /// <summary>
        /// Placeholder alias stored in place of null; it is fixed at construction and never
        /// replaced.
        /// </summary>
        private readonly LicensePlateStyleAliasViewModel _emptyAliasViewModel;
        private string _licensePlateStyleDescription;

        internal event EventHandler AliasChanged;

        /// <summary>
        /// True only after the setter last received a non-null alias; assigning null sets it back
        /// to false.
        /// </summary>
        public bool HasChanged { get; private set; }

        public string LicensePlateStyleCode
        {
            get
            {
                return _licensePlateStyleCode;
            }
            set
            {
                SetProperty(ref _licensePlateStyleCode, value, nameof(LicensePlateStyleCode));
            }
        }

        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                SetProperty(ref _countryCode, value, nameof(CountryCode));
            }
        }

        public LicensePlateStyleAliasViewModel LicensePlateStyleAlias
        {
            get
            {
                return _licensePlateStyleAlias;
            }
            set
            {
                // A null value still ends up as the placeholder, but it counts as no change:
                // assigning null after a real alias clears HasChanged.
                var newValue = value ?? _emptyAliasViewModel;
                HasChanged = value != null;
                if (HasChanged)
                {
                    // Raised before SetProperty, so handlers that read LicensePlateStyleAlias
                    // still see the old value; it fires again even if the same alias is
                    // reassigned.
                    AliasChanged?.Invoke(this, EventArgs.Empty);
                }
                SetProperty(ref _licensePlateStyleAlias, newValue, nameof(LicensePlateStyleAlias));
            }
        }

        public string LicensePlateStyleDescription
        {
            get
            {
                return _licensePlateStyleDescription;
            }
            set
            {
                SetProperty(ref _licensePlateStyleDescription, value, nameof(LicensePlateStyleDescription));
            }
        }

        internal FlatCountryWithLicensePlateStylesViewModel(LicensePlateStyleAliasViewModel viewModel, LicensePlateStyleAliasViewModel emptyAliasViewModel)
        {
            // Bypasses the setter so the initial value does not count as a user edit.
            _licensePlateStyleAlias = viewModel;
            _emptyAliasViewModel = emptyAliasViewModel;
        }
    }
}
