/*
 * Resolves a country code to the code used for resource lookup and its localized name. A code
 * missing from the reverse mapping is kept as given, and a name without a "CountryModule_"
 * resource becomes an empty string.
 */
using System.Text;
using VideoOS.LPR.Common;
using VideoOS.LPR.ClientResources;
using VideoOS.SearchAgents.LPR.Properties;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
    public static class CountryNameProvider
    {
        public static string GetCountryName(string countryCode, out string countryName)
        {
	        string reversedCountryCode = Constants.CountryCodeMappingReverse.TryGetValue(countryCode, out reversedCountryCode) ? reversedCountryCode : countryCode;
            countryName = ClientStrings.ResourceManager.GetString($"CountryModule_{reversedCountryCode}", Strings.Culture) ?? string.Empty;

	        return reversedCountryCode;
        }
    }
}
