using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Http GET: Get ArrayOfItems handles requests: cameras, microphones, etc: rest/{resource name plural}. e.g rest/ntpServers
    ///                                             Handles translations: rest/translations?language={language name}
    ///          POST: Create a new item.
    ///                 Responds with status code created or an error code.
    ///                 Result in a json string if body content.
    /// </summary>
    [Route("rest/{resourceNamePlural}")]
    public class ArrayOfItemsController : ApiController
    {
        /// <summary>
        /// These are settable so that the factory, the name converter and the sub controller can be
        /// swapped in place of the default instances.
        /// </summary>
        internal IRestApiRequestContextFactory RequestContextFactory { get; set; } = new RestApiRequestContextFactory();

        internal INameConvert NameConvert { get; set; } = new NameConvert();

        internal ISubController SubController { get; set; } = new ConfigurationApiSubController();

        /// <summary>
        /// Returns either translations, a count, or an array with optional tasks for the named
        /// resource. The reply is gzipped when that is allowed and the reply is large.
        /// </summary>
        [HttpGet]
        public HttpResponseMessage Get(string resourceNamePlural)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                var jsonBuilder = new JsonBuilder(false);
                // "translations" is not a configuration resource, so it skips the name conversion
                // and the sub controller.
                if (resourceNamePlural == "translations")
                {
                    var objects = BuildTranslations(context);
                    jsonBuilder.AppendKeyValue("array", objects.ToJson());
                }
                else
                {
                    SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                    // This must be set before the count or array calls, which depend on it for
                    // filtering.
                    context.RestApiRequestParameters.FilterHandler.SetRootResourceName(resourceNamePlural); // used by count & filtering
                    // A count request returns only the count, and NoData and Tasks are ignored.
                    if (context.RestApiRequestParameters.Count)
                    {
                        jsonBuilder.AppendElement("count", SubController.GetCountOfItems(context).ToString());
                    }
                    else
                    {
                        if (!context.RestApiRequestParameters.NoData)
                        {
                            jsonBuilder.AppendElement("array", SubController.GetArrayOfItems(context).ToString());
                        }

                        if (context.RestApiRequestParameters.Tasks)
                        {
                            var taskListJson = SubController.GetTaskListInJson(context);
                            if (!string.IsNullOrEmpty(taskListJson))
                            {
                                jsonBuilder.AppendElement("tasks", taskListJson);
                            }
                        }
                    }
                }

                var json = jsonBuilder.ToJson();
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = CreateContent(Request, json);
                // Vary is set because the body encoding depends on Accept-Encoding, so caches must
                // keep the versions apart.
                response.Headers.Vary.Add("Accept-Encoding");
                return response;
            }
        }

        /// <summary>
        /// Read the json as string from the body content. Parse it as a tree and hand it to the sub controller
        /// if everything went well the result is a status code created.
        /// Possible result in as json string as body content.
        /// </summary>
        /// <param name="resourceNamePlural">name of resource in plural</param>
        /// <returns>http response message</returns>
        [HttpPost]
        public async Task<HttpResponseMessage> PostAsync(string resourceNamePlural)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // The body is read as a string and parsed with the platform JsonReader, not by
                // model binding.
                var json = await Request.Content.ReadAsStringAsync();
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                var elementList = new JsonReader(json).Parse();
                var jsonBuilder = new JsonBuilder(false);
                var result = SubController.Post(context, elementList, jsonBuilder);
                // The sub controller picks the status code. The body is whatever it wrote, which
                // may be an empty JSON object.
                var response = Request.CreateResponse(result);
                response.Content = new StringContent(jsonBuilder.ToJson(), System.Text.Encoding.UTF8, "application/json");
                return response;
            }
        }

        /// <summary>
        /// Retrieve translations from server. Based on language given in URL, e.g. /translations?language=en-US
        /// result is given as array of translations.
        /// Returns result in UTF8.
        /// </summary>
        /// <param name="context">Request context</param>
        /// <returns>Json object builder</returns>
        private static JsonBuilder BuildTranslations(IRestApiRequestContext context)
        {
            if (string.IsNullOrEmpty(context.RestApiRequestParameters.Language))
            {
                throw new ArgumentException("language parameter is missing");
            }

            var translationDict = RestApiCache.GetTranslations(context, context.RestApiRequestParameters.Language);
            var objects = new JsonBuilder(true);
            foreach (var kv in translationDict)
            {
                var element = new JsonBuilder(false);
                element.AppendKeyString("id", kv.Key);
                // Values are escaped here because AppendKeyString is given them as raw text.
                element.AppendKeyString("text", JsonUtilities.JsonEscape(kv.Value));
                objects.AppendElement(element.ToJson());
            }

            return objects;
        }

        /// <summary>
        /// Zip / gzip http content
        /// </summary>
        /// <param name="request">http request</param>
        /// <param name="json">string json content</param>
        /// <returns>response content</returns>
        internal static HttpContent CreateContent(HttpRequestMessage request, string json)
        {
            // The reply is compressed only when the client accepts gzip and the JSON is over 4096
            // characters. Smaller replies are not worth the cost. The threshold counts characters,
            // not UTF-8 bytes.
            if (request.Headers.AcceptEncoding.Any(e => "gzip".Equals(e.Value, StringComparison.OrdinalIgnoreCase)) && json.Length > 4096)
            {
                var data = Encoding.UTF8.GetBytes(json);
                byte[] jsonGzip;
                using (var compressedStream = new MemoryStream())
                {
                    // The gzip stream has to be disposed before ToArray is called, so that its
                    // final block and trailer are flushed into the buffer.
                    using (var gzip = new GZipStream(compressedStream, CompressionLevel.Fastest))
                    {
                        gzip.Write(data, 0, data.Length);
                    }

                    jsonGzip = compressedStream.ToArray();
                }

                // ContentEncoding tells the client to decompress the body. The charset still
                // describes the JSON once it is decompressed.
                return new ByteArrayContent(jsonGzip) { Headers = { ContentType = new MediaTypeHeaderValue("application/json") { CharSet = "utf-8" }, ContentEncoding = { "gzip" } } };
            }

            return new StringContent(json, Encoding.UTF8, "application/json");
        }
    }
}
