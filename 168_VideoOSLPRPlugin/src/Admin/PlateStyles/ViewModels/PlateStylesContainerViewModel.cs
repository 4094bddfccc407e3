/*
 * Container view model that loads aliases and country plate styles through plugin WCF commands and
 * hands the same collections to both child tab view models. FillContent must load aliases before
 * plate styles, because each style's alias is resolved by id against the loaded alias collection.
 * Alias changes reported by the styles tab are re-raised through ConfigurationChanged. Save
 * delegates to the styles tab only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesAliasTab.ViewModels;
using VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesTab.ViewModels;
using VideoOS.LPR.Plugin.WebService;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels
{
    internal sealed class PlateStylesContainerViewModel : PlateStylesViewModel
    {
        /// <summary>
        /// PlateStyleUserControl subscribes here to pass alias edits up to the admin item manager.
        /// </summary>
        internal EventHandler ConfigurationChanged;
        private readonly PluginCommandClientWrapper _pluginCommandClientWrapper;
        public LicensePlateStylesViewModel LicensePlateStylesViewModel { get; set; }
        public LicensePlateStylesAliasViewModel LicensePlateStylesAliasViewModel { get; set; }
        private ObservableCollection<LicensePlateStyleAliasViewModel> _licensePlateStyleAliasViewModels;
        private List<FlatCountryWithLicensePlateStylesViewModel> _flatCountryWithLicensePlateStylesViewModels;

        internal PlateStylesContainerViewModel()
        {
            // One client wrapper is shared by both child view models and by the loading methods
            // below.
            _pluginCommandClientWrapper = new PluginCommandClientManager().GetClient();
            LicensePlateStylesViewModel = new LicensePlateStylesViewModel(_pluginCommandClientWrapper);
            LicensePlateStylesAliasViewModel = new LicensePlateStylesAliasViewModel(_pluginCommandClientWrapper);

            LicensePlateStylesViewModel.AliasChanged += OnConfigurationChanged;
        }

        internal bool Save()
        {
            // Only the styles tab persists anything; the alias tab is not saved from here.
            return LicensePlateStylesViewModel.Save();
        }

        public void Clear()
        {
            LicensePlateStylesViewModel.Clear();
            LicensePlateStylesAliasViewModel.Clear();
        }

        public void FillContent()
        {
            // Order matters: the plate-style rows look up their alias in
            // _licensePlateStyleAliasViewModels, so that collection must be filled first.
            PopulateAliases();
            PopulateCountryModuleWithLicensePlateStyles();

            // Both tabs receive the same collection instances, so they work on the same alias
            // objects.
            LicensePlateStylesViewModel.FillContent(_licensePlateStyleAliasViewModels, _flatCountryWithLicensePlateStylesViewModels);
            LicensePlateStylesAliasViewModel.FillContent(_licensePlateStyleAliasViewModels, _flatCountryWithLicensePlateStylesViewModels);
        }

        public override void Dispose()
        {
            LicensePlateStylesViewModel.AliasChanged -= OnConfigurationChanged;
            LicensePlateStylesViewModel?.Dispose();
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            ConfigurationChanged?.Invoke(sender, e);
        }

        private void PopulateAliases()
        {
            ExecuteAction(() =>
            {
                // The field is reset before the remote call, so if the call throws, it stays an
                // empty collection rather than holding the previous load.
                _licensePlateStyleAliasViewModels = new ObservableCollection<LicensePlateStyleAliasViewModel>();

                var callResult = _pluginCommandClientWrapper.CallWithRetry(
                    (wcfClient, token) =>
                    {
                        var param = new GetLicensePlateStyleAliasParams { };
                        // Blocks on the async call's Result so the retry wrapper gets the finished
                        // response.
                        var response = wcfClient.GetLicensePlateStyleAliasesAsync(token, param).Result;
                        return response;
                    }, nameof(PopulateAliases));

                var currentLicensePlateStyleAliases = callResult.LicensePlateStyleAliases.ToList();


                // Entries are built with the constructor, so every loaded alias starts with
                // HasChanged false.
                _licensePlateStyleAliasViewModels = new ObservableCollection<LicensePlateStyleAliasViewModel>(
                    currentLicensePlateStyleAliases.Select(x => new LicensePlateStyleAliasViewModel(x.PlateStyleAliasId, x.Alias)));

            });
        }

        private void PopulateCountryModuleWithLicensePlateStyles()
        {
            ExecuteAction(() =>
            {
                // Cleared first, so an early return or a failing call leaves an empty list.
                _flatCountryWithLicensePlateStylesViewModels = new List<FlatCountryWithLicensePlateStylesViewModel>();

                var codesUnmapper = new CountryCodesUnmapper();

                var callResult = _pluginCommandClientWrapper.CallWithRetry(
                    (wcfClient, token) =>
                    {
                        var param = new GetAllCountryCodesParams();
                        return wcfClient.GetAllCountryCodes(token, param);
                    }, nameof(PopulateCountryModuleWithLicensePlateStyles));

                // With no country codes the module query is skipped and the list stays empty.
                if (callResult.CountryCodes.Length == 0)
                {
                    return;
                }

                // The received codes are converted by CountryCodesUnmapper before being sent as
                // module codes in the second request.
                var unmappedCountryCodes = codesUnmapper.UnmapCountryCodes(callResult.CountryCodes);

                // Every style of every returned country module becomes one flat row.
                var countryModulesWithLicensePlateStyles = _pluginCommandClientWrapper.CallWithRetry(
                    (wcfClient, token) =>
                    {
                        var param = new GetCountryModulesWithLicensePlateStylesParams { CountryModuleCodes = unmappedCountryCodes };
                        return wcfClient.GetCountryModulesWithLicensePlateStylesAsync(token, param);
                    }, nameof(PopulateCountryModuleWithLicensePlateStyles)).Result.CountryModuleWithLicensePlateStyles.ToList();

                // A single id-0 placeholder is shared by all rows, and it is also passed as the
                // second constructor argument of every row.
                var unselectedLpAlias = new LicensePlateStyleAliasViewModel(0, ClientStrings.LPRPlateStyleAliasesView_UnselectedAlias);

                foreach (var countryModule in countryModulesWithLicensePlateStyles)
                {
                    foreach (var style in countryModule.LicensePlateStyles)
                    {
                        // A missing alias or alias id 0 maps to the placeholder; otherwise Single
                        // picks the loaded alias with that id, for example id 7 gives the entry
                        // whose Identifier is 7. Single throws if no loaded alias or more than one
                        // loaded alias has that id.
                        var flatCountryWithLicensePlateStylesViewModel = new FlatCountryWithLicensePlateStylesViewModel(
                            style.LicensePlateStyleAlias != null && style.LicensePlateStyleAlias.PlateStyleAliasId != 0 ?
                                _licensePlateStyleAliasViewModels.Single(x => x.Identifier.Equals(style.LicensePlateStyleAlias?.PlateStyleAliasId)) :
                                unselectedLpAlias, unselectedLpAlias)
                        {
                            CountryCode = countryModule.Code,
                            LicensePlateStyleCode = style.Code,
                            LicensePlateStyleDescription = style.Description,
                        };

                        _flatCountryWithLicensePlateStylesViewModels.Add(flatCountryWithLicensePlateStylesViewModel);
                    }
                }
            });
        }
    }
}
