/*
 * Holds one country entry for the countries filter: the code, an optional reverse-mapped code
 * defaulting to an empty string, and the display name, all fixed after construction.
 */
namespace VideoOS.SearchAgents.LPR.SearchAgent
{
	public class LPRCountryData
	{
		public LPRCountryData(string countryCode, string countryName, string reversedCountryCode = "")
		{
			CountryCode = countryCode;
			CountryName = countryName;
			ReversedCountryCode = reversedCountryCode;
		}

		public string CountryCode { get; private set; }
		public string ReversedCountryCode { get; private set; }
		public string CountryName { get; private set; }
	}
}
