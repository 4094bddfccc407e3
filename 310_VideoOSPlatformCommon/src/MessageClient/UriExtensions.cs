/*
 * Adds or replaces one query parameter: the query is parsed, the named value is set, overwriting
 * any existing value of that name, and the re-encoded query forms a new Uri.
 */
using System;
using System.Collections.Specialized;
using System.Web;

namespace VideoOS.Platform.Common.MessageClient
{
    internal static class UriExtensions
    {
        public static Uri AddParameter(this Uri url, string paramName, string paramValue)
        {
			var uriBuilder = new UriBuilder(url);
            NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query[paramName] = paramValue;
            uriBuilder.Query = query.ToString() ?? string.Empty;
            return uriBuilder.Uri;
        }
    }
}
