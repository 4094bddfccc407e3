using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Base handler class for http handling javascript requests. 
    /// If the request contains a Callback entry, this callback will be used as function name, otherwise CallbackName will be used as function name.
    /// </summary>
    public class HttpJsBaseHandler
    {
        public const string CallbackNameDefault = "callback";
        /// <summary>
        /// Matches any character other than a word character or a dot; one such character rejects
        /// the callback name.
        /// </summary>
        private const string RegExIdentifier = @"[^\w\.]";

        #region Private Static Fields
        private static readonly Regex RegExChecker = new Regex(RegExIdentifier);
        #endregion

        public delegate void WriteJsonData(StringBuilder builder);

        #region Public Static Methods
        /// <summary>
        /// Process method for an HttpListenerContext and convert the content of the passed dictionary to a JS object.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="jsonWriter">action to write the json to insert in the script.</param>
        /// <returns>HttpStatuses requested status.</returns>
        /// <example>
        /// Example 1:
        /// function Callback(){}
        /// 
        /// Example 2:
        /// function Callback({'key':'value','rows':[{'column1':'value','column2':'value',...}...]})
        /// 
        /// Example 3:
        /// function Callback({'key1':'value','key2','value','rows':[{'column1':'value','column2':'value',...}...]})
        /// </example>
        public static HttpStatuses Process(HttpListenerContext httpContext, WriteJsonData jsonWriter)
        {
            HttpStatuses status = HttpStatuses.OK;
            var request = httpContext.Request;
            var response = httpContext.Response;

            try
            {
                var functionName = CallbackNameDefault;
                if (request.QueryString.AllKeys.Contains(functionName))
                {
                    functionName = request.QueryString[functionName];
                }

                // A callback name that is missing as a value, or that contains other characters,
                // is replaced by the default "callback" so the name cannot inject script.
                if (!IsValidIdentifier(functionName))
                {
                    functionName = CallbackNameDefault;
                }

                var resp = new StringBuilder();
                resp.Append(functionName).Append(JsonConstants.FunctionStart);
                var sbJson = new StringBuilder();
                jsonWriter(sbJson);

                // The result is discarded. This call only makes malformed JSON throw, which yields
                // 500 before anything is written.
                JsonConvert.DeserializeObject(sbJson.ToString());

                resp.Append(sbJson);
                resp.Append(JsonConstants.FunctionEnd);

                var responseBytes = Encoding.UTF8.GetBytes(resp.ToString());
                response.ContentEncoding = Encoding.UTF8;
                // The length is set from the UTF-8 byte count, not the character count, because
                // multi-byte characters make them differ.
                response.ContentLength64 = responseBytes.Length;
                response.ContentType = "application/javascript";
                response.OutputStream.Write(responseBytes, 0, responseBytes.Length);
            }
            catch (Exception ex)
            {
                status = HttpStatuses.InternalServerError;
                Portable.Log.Log.Error("HttpJsBaseHandler.Process", ex.Message);
            }
            return status;
        }

        /// <summary>
        /// Checks whether a the passed name is a valid JavaScript identifier.
        /// The name may only contain word characters and dots.
        /// </summary>
        /// <param name="name">The identifier name.</param>
        /// <returns>Boolean value indicating whether the passed name is a valid JavaScript identifier.</returns>
        public static bool IsValidIdentifier(string name)
        {
            // An empty name has no matching character and is accepted; a null name makes IsMatch
            // throw.
            return !RegExChecker.IsMatch(name);
        }
        #endregion
    }
}
