/*
 * Builds a search error of type Error whose message is the localized duplicate-result-ids text,
 * formatted with the given category in the current culture.
 */
using System.Globalization;

using VideoOS.Platform.Search.Errors;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
	internal class DuplicateResultError : SearchError
    {
        public DuplicateResultError(string category)
        {
            Message = string.Format(CultureInfo.CurrentCulture, Strings.ErrorMessageDuplicateResultIds, category);
            this.ErrorType = SearchErrorType.Error;
        }
    }
}
