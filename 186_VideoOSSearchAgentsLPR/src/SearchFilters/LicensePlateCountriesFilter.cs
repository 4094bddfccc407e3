/*
 * Offers license plate countries as a multi-select search filter under a fixed Id, with localized
 * name and description. The caller supplies the Guid-keyed country entries, and each is labelled
 * with its reverse-mapped code and name.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.SearchAgents.LPR.Properties;
using VideoOS.SearchAgents.LPR.SearchAgent;

namespace VideoOS.SearchAgents.LPR.SearchFilters
{
	public class LicensePlateCountriesFilter : MultiSelectionSearchFilter<LPRCountryData>
	{
		/// <summary>
		/// The fixed Id lets the filter be recognized the same way each time.
		/// </summary>
		private static Guid _id = new Guid("1DDD8CDC-1BDF-4ACF-B9A2-996DC5A11133");

		private LicensePlateCountriesFilter()
		{
			Id = _id;
			Name = Strings.LicensePlateCountriesSearchAttributeName;
			Description = Strings.LicensePlateCountriesSearchAttributeDescription;
		}

		///<summary>
		///License plate countries
		///</summary>
		///<param name="licensePlateCountries">Countries</param>
		public LicensePlateCountriesFilter(IReadOnlyDictionary<Guid, LPRCountryData> licensePlateCountries) : this()
		{
			SearchItems = licensePlateCountries;
		}

		/// <summary>
		/// Uses the same label format as the country property of a search result, with the same
		/// code-then-name order, so filter entries and results read alike.
		/// </summary>
		protected override string GetSearchItemStringValue(LPRCountryData searchItem)
		{
			return string.Format(Strings.Culture, Properties.Strings.LPRLicensePlateCountriesFilterLabel, searchItem.ReversedCountryCode, searchItem.CountryName);
		}
	}
}
