/*
 * Supplies the licence plate style aliases known to the LPR server, fetched on the first request
 * and cached for the life of the instance. Filling the cache takes two calls through the plugin
 * command client. The first fetches every country code and passes it through CountryCodesUnmapper.
 * The second asks for those country modules with their plate styles. Aliases are then gathered
 * from every style, nulls dropped, and duplicates removed with the alias comparer. Get serves
 * copies of the cached list, optionally minus an exclusion set matched by the same comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin;
using VideoOS.LPR.Plugin.Admin.MatchLists;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.LPR.Common;

namespace VideoOS.LPR.Plugin.LicensePlateStyles.Aliases
{
    class LicensePlateStyleAliasProvider : ILicensePlateStyleAliasProvider
    {
        /// <summary>
        /// Null until the first Get call, after which it is never null again.
        /// </summary>
        private List<LicensePlateStyleAlias> _aliases;
        /// <summary>
        /// Shared by Distinct and Except so that duplicates and exclusions follow the same notion
        /// of equality.
        /// </summary>
        private readonly LicensePlateStyleAliasComparer _licensePlateStyleAliasComparer;

        public LicensePlateStyleAliasProvider()
        {
            _licensePlateStyleAliasComparer = new LicensePlateStyleAliasComparer();
        }

        private void PopulateAliases()
        {
            try
            {
                // Get all the countries LPR supports.
                var client = new PluginCommandClientManager().GetClient();
                var responses =
                    client
                        .CallWithRetry((wcfClient, token) => wcfClient.GetAllCountryCodes(token, new GetAllCountryCodesParams { }), "PopulateAliases");
                var unmappedCountryCodes = CountryCodesUnmapper.UnmapCountryCodes(responses.CountryCodes);
                // The second call is asynchronous and is blocked on through Result, so Get does
                // not return until the server answers or the retries give up.
                var supportedCountries = client
                        .CallWithRetry((wcfClient, token) =>
                            wcfClient.GetCountryModulesWithLicensePlateStylesAsync(token,
                                new GetCountryModulesWithLicensePlateStylesParams
                                {
                                    CountryModuleCodes = unmappedCountryCodes,
                                }), "PopulateAliases")
                        .Result;

                // A style with no alias is skipped, and an alias offered by several countries
                // appears once.
                _aliases = supportedCountries.CountryModuleWithLicensePlateStyles
                    .SelectMany(c => c.LicensePlateStyles.Where(lps => lps.LicensePlateStyleAlias != null))
                    .Select(lps => lps.LicensePlateStyleAlias)
                    .Distinct(_licensePlateStyleAliasComparer)
                    .ToList();
            }
            catch (Exception e)
            {
                // Setting an empty list before reporting means later Get calls see a non-null
                // cache and return nothing, without trying the server again.
                _aliases = new List<LicensePlateStyleAlias>();

                // There's no meaningful way to recover at this point without direct manipulation by the client administrator. Logging is sufficient.
                EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", e.Message);
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(e.Message));
            }
        }

        public IEnumerable<LicensePlateStyleAlias> Get(IEnumerable<LicensePlateStyleAlias> except = null)
        {
            // The first call pays for both server round trips; later calls only read the cache.
            if (_aliases == null)
                PopulateAliases();
            if (except == null)
                return _aliases.ToList();
            return _aliases.Except(except, _licensePlateStyleAliasComparer).ToList();
        }
    }
}
