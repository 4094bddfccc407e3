/*
 * Maps country codes back through Constants.CountryCodeMappingReverse and lazily loads the
 * distinct plate-style aliases from the server. The alias provider fetches all country codes,
 * unmaps them, and requests the country modules with their styles for those codes. It then caches
 * the deduplicated aliases on the first Get. On failure it caches an empty list, logs the error
 * and shows an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.LPR.Plugin.WebService;

using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.LPR.Common;

namespace VideoOS.LPR.Plugin
{
	public class CountryCodesUnmapper
	{
		public string[] UnmapCountryCodes(string[] countryCodes)
		{
			var collector = new List<string>();
			foreach (var countryCode in countryCodes)
			{
				// Codes missing from the reverse map are dropped, so the result can be shorter
				// than the input; order is kept.
				if (Constants.CountryCodeMappingReverse.ContainsKey(countryCode))
				{
					collector.Add(Constants.CountryCodeMappingReverse[countryCode]);
				}
			}
			return collector.ToArray();
		}
	}

	internal class LicensePlateStyleAliasProvider : ILicensePlateStyleAliasProvider
	{
		private List<LicensePlateStyleAlias> _aliases;
		private readonly LicensePlateStyleAliasComparer _licensePlateStyleAliasComparer;

		public LicensePlateStyleAliasProvider()
		{
			_licensePlateStyleAliasComparer = new LicensePlateStyleAliasComparer();
		}

		private void PopulateAliases()
		{
			try
			{
				var client = new PluginCommandClientManager().GetClient();

				var allCountryCodesResponse = client.CallWithRetry((wcfClient, token) =>
					{
						return wcfClient.GetAllCountryCodes(token, new GetAllCountryCodesParams());
					},
				"PopulateAliases");

				var unmapper = new CountryCodesUnmapper();
				var unmappedCountryCodes = unmapper.UnmapCountryCodes(allCountryCodesResponse.CountryCodes);
				var countryModuleWithLicensePlateStylesResponse =
					client.CallWithRetry((wcfClient, token) =>
						{
							return wcfClient.GetCountryModulesWithLicensePlateStylesAsync(
								token,
								new GetCountryModulesWithLicensePlateStylesParams()
								{
									CountryModuleCodes = unmappedCountryCodes
								});
						},
			"PopulateAliases").Result;

				// Styles without an alias are skipped, and the comparer collapses duplicates
				// shared across countries, so each alias appears once.
				_aliases = countryModuleWithLicensePlateStylesResponse
					.CountryModuleWithLicensePlateStyles
						.SelectMany(c => // To one list
							from lps in c.LicensePlateStyles
							where lps.LicensePlateStyleAlias != null
							select lps)
						.Select(lps => lps.LicensePlateStyleAlias) // Pick out the aliases
						.Distinct(_licensePlateStyleAliasComparer)
						.ToList();
			}
			catch (Exception e)
			{
				// An empty list is cached here, so later calls to Get return nothing rather than
				// retrying the server.
				_aliases = new List<LicensePlateStyleAlias>();
				EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", e.Message);
				EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption,
					new ExceptionDialogException(e.Message));
			}
		}

		public IEnumerable<LicensePlateStyleAlias> Get(IEnumerable<LicensePlateStyleAlias> except = null)
		{
			// A null _aliases means nothing has been loaded yet; this is the only place the load
			// is triggered.
			if (_aliases == null)
			{
				PopulateAliases();
			}
			if (except == null)
			{
				return _aliases.ToList();
			}
			// Except uses the same comparer and also removes duplicates; a new list is returned,
			// so callers cannot change the cache.
			return _aliases.Except(except, _licensePlateStyleAliasComparer).ToList();
		}
	}
}
