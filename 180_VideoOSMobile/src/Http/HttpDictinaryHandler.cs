using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    public class HttpDictinaryHandler
    {
        #region Public Methods
        /// <summary>
        /// Process method for an HttpListenerContext and convert the content of the passed dictionary to a JS object.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="values">The dictionary to convert to JSON.</param>
        /// <returns>HttpStatuses requested status.</returns>
        public HttpStatuses Process(HttpListenerContext httpContext, Dictionary<string, string> values)
        {
            // The values are passed as an enumeration of pairs, so the order follows the
            // dictionary's enumeration.
            return Process(httpContext, values.AsEnumerable());
        }

        /// <summary>
        /// Process method for an HttpListenerContext and convert the content of the passed dictionary to a JS object.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="values">The dictionary to convert to JSON.</param>
        /// <returns>HttpStatuses requested status.</returns>
        public HttpStatuses Process(HttpListenerContext httpContext, NameValueCollection values)
        {
            return Process(httpContext, values.AsEnumerable().AsKeyValuePairs());
        }

        /// <summary>
        /// Process method for an HttpListenerContext and convert the content of the passed dictionary to a JS object.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="kvps">The dictionary to convert to JSON.</param>
        /// <returns>HttpStatuses requested status.</returns>
        public HttpStatuses Process(HttpListenerContext httpContext, IEnumerable<KeyValuePair<string, string>> kvps)
        {
            // The built text uses single quotes and is checked by the base handler's JSON parse
            // before it is sent.
            return HttpJsBaseHandler.Process(httpContext, builder =>
            {
                builder.Append(JsonConstants.JsonStart);
                var first = true;
                foreach (var entry in kvps)
                {
                    var key = ReplaceIllegalCharacters(entry.Key);
                    var value = ReplaceIllegalCharacters(entry.Value);
                    // The separator is written before every entry except the first, so no trailing
                    // comma appears; an empty input gives {}.
                    if (!first)
                        builder.Append(JsonConstants.JsonParamSeparator);
                    builder.AppendJsonElement(key);
                    builder.Append(JsonConstants.JsonValueSeparator);
                    builder.AppendJsonElement(value);
                    first = false;
                }
                builder.Append(JsonConstants.JsonEnd);
            });
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Angle brackets are replaced by entities so that header or value text cannot inject
        /// markup into the script response.
        /// </summary>
        private string ReplaceIllegalCharacters(string input)
        {
            // A null key or value makes Replace throw here; the base handler then returns
            // InternalServerError.
            input = input.Replace("<", "&lt;");
            return input.Replace(">", "&gt;");
        }
        #endregion
    }
}
