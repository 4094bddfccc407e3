/*
 * Serves configuration REST calls for one item and for one child item under a parent, plus an
 * anonymous discovery endpoint. Each item action opens a request context, runs the connect check,
 * converts the plural name in the URL into a resource entry on a sub-controller, and hands the
 * work to that sub-controller. The result goes back as a UTF-8 application/json body.
 * Sub-controllers hold state between calls: ResourceEntry has to be set before any other call, and
 * SerializeLoadedItem reads what an earlier load call left behind. The discovery endpoint gathers
 * the product version, management server URIs, the identity provider and gateway URLs into a
 * string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.RestApi.Logging;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;
using VideoOS.Server.Webservice.Shared;

namespace VideoOS.Management.Server.RestApi
{
    #region Controllers
    [Route("rest/{resourceNamePlural}/{id}")]
    public class SpecificItemController : ApiController
    {
        internal INameConvert NameConvert { get; set; } = new NameConvert();
        internal IRestApiRequestContextFactory RequestContextFactory { get; set; } = new RestApiRequestContextFactory();
        /// <summary>
        /// Each controller instance creates its own sub-controller, and every action sets
        /// ResourceEntry again before using it.
        /// </summary>
        internal ISubController SubController { get; set; } = new ConfigurationApiSubController();

        [HttpGet]
        public HttpResponseMessage Get(string resourceNamePlural, string id)
        {
            // The context is disposed when the using block ends, and also when an exception is
            // thrown inside it.
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                // The connect check comes first in every item action, before any name conversion,
                // body read or load.
                RestApiSecurityUtil.CheckConnect(context);
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                // The filter handler gets the plural name as written in the URL, not the converted
                // resource entry.
                context.RestApiRequestParameters.FilterHandler.SetRootResourceName(resourceNamePlural);
                // SerializeLoadedItem takes only the context and reads the item loaded here, so
                // this call must come before the data section is built.
                SubController.LoadSpecificItem(context, id);
                var jsonBuilder = new JsonBuilder(false);
                // A task parameter is rejected with NotSupportedException only after the item has
                // already been loaded.
                if (!string.IsNullOrEmpty(context.RestApiRequestParameters.Task))
                {
                    throw new NotSupportedException();
                }
                // The flags choose which top-level sections appear, in this order. For example,
                // NoData false and Tasks true with the rest false give an object with just "data"
                // and then "tasks".
                if (!context.RestApiRequestParameters.NoData)
                {
                    jsonBuilder.AppendElement("data", SubController.SerializeLoadedItem(context));
                }
                if (context.RestApiRequestParameters.Tasks)
                {
                    jsonBuilder.AppendElement("tasks", SubController.GetTaskListInJson(context));
                }
                if (context.RestApiRequestParameters.Resources)
                {
                    // Resources and definitions come back as objects and are turned into JSON text
                    // with ToString before they are appended.
                    jsonBuilder.AppendElement("resources", SubController.GetChildResources(context).ToString());
                }
                if (context.RestApiRequestParameters.Definition)
                {
                    jsonBuilder.AppendElement("definitions", SubController.GetDefinitions(context).ToString());
                }
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StringContent(jsonBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpPatch]
        public async Task<HttpResponseMessage> PatchAsync(string resourceNamePlural, string id)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                var content = await Request.Content.ReadAsStringAsync();
                // An empty or missing body is rejected before parsing and before the name is
                // converted. POST has no such check.
                if (string.IsNullOrEmpty(content))
                {
                    throw new ArgumentException("No content");
                }
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                // The sub-controller writes the response body into bodyBuilder and returns the
                // status that becomes the HTTP status code.
                var statusCode = SubController.Patch(context, elements, bodyBuilder, id);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpPut]
        public async Task<HttpResponseMessage> PutAsync(string resourceNamePlural, string id)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                var content = await Request.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(content))
                {
                    throw new ArgumentException("No content");
                }
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                // Works like PATCH but calls Put, which gets the same parsed elements, body
                // builder and id.
                var statusCode = SubController.Put(context, elements, bodyBuilder, id);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpDelete]
        public HttpResponseMessage Delete(string resourceNamePlural, string id)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                // Delete returns JSON text that is used unchanged as the body, and the status here
                // is always 200 OK.
                var deleteResult = SubController.Delete(context, id);
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StringContent(deleteResult, Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpPost]
        public async Task<HttpResponseMessage> PostAsync(string resourceNamePlural, string id)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // There is no empty-body check here, so an empty body goes straight to JsonReader.
                var content = await Request.Content.ReadAsStringAsync();
                SubController.ResourceEntry = NameConvert.GetResourcePlural(resourceNamePlural);
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                var statusCode = SubController.Post(context, elements, bodyBuilder, id);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }
    }

    /// <summary>
    /// Handles one child item addressed under a parent item. ChildSubController loads and changes
    /// the child, and SubController, set to the parent's resource, builds the GET output.
    /// </summary>
    [Route("rest/{resourceNamePlural}/{id}/{childResourceNamePlural}/{childId}")]
    public class SpecificChildItemController : ApiController
    {
        internal INameConvert NameConvert { get; set; } = new NameConvert();
        internal IRestApiRequestContextFactory RequestContextFactory { get; set; } = new RestApiRequestContextFactory();
        internal ISubController SubController { get; set; } = new ConfigurationApiSubController();
        internal ISubController ChildSubController { get; set; } = new ConfigurationApiSubController();


        [HttpGet]
        public HttpResponseMessage Get(string resourceNamePlural, string id, string childResourceNamePlural, string childId)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // The filter root is the parent's plural name from the URL, not the child's.
                context.RestApiRequestParameters.FilterHandler.SetRootResourceName(resourceNamePlural);
                var resource = NameConvert.GetResourcePlural(resourceNamePlural);
                var childResource = NameConvert.GetResourcePlural(childResourceNamePlural);
                ChildSubController.ResourceEntry = childResource;
                // Takes the parent's raw plural name from the URL along with both ids, not the
                // converted parent resource.
                ChildSubController.LoadSpecificChildItem(context, resourceNamePlural, id, childId);
                var jsonBuilder = new JsonBuilder(false);
                // As for a single item, a task parameter fails only after the child has been
                // loaded.
                if (!string.IsNullOrEmpty(context.RestApiRequestParameters.Task))
                {
                    throw new NotSupportedException();
                }

                // Data, tasks and definitions come from SubController with the parent resource
                // entry, not from ChildSubController. Unlike the single-item GET there is no
                // resources section.
                SubController.ResourceEntry = resource;
                if (!context.RestApiRequestParameters.NoData)
                {
                    jsonBuilder.AppendElement("data", SubController.SerializeLoadedItem(context));
                }
                if (context.RestApiRequestParameters.Tasks)
                {
                    jsonBuilder.AppendElement("tasks", SubController.GetTaskListInJson(context));
                }
                if (context.RestApiRequestParameters.Definition)
                {
                    jsonBuilder.AppendElement("definitions", SubController.GetDefinitions(context).ToString());
                }
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StringContent(jsonBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }

        }

        [HttpPatch]
        public async Task<HttpResponseMessage> PatchAsync(string resourceNamePlural, string id, string childResourceNamePlural, string childId)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                // ResourceEntry is set before the body is read, so name conversion runs even when
                // the body then turns out to be empty.
                ChildSubController.ResourceEntry = NameConvert.GetResourcePlural(childResourceNamePlural);
                var content = await Request.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(content))
                {
                    throw new ArgumentException("No content");
                }
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                // This overload gets the parent's raw plural name and id as well as the child id,
                // so the child is found within that parent.
                var statusCode = ChildSubController.Patch(context, elements, bodyBuilder, resourceNamePlural, id, childId);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpPut]
        public async Task<HttpResponseMessage> PutAsync(string resourceNamePlural, string id, string childResourceNamePlural, string childId)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                ChildSubController.ResourceEntry = NameConvert.GetResourcePlural(childResourceNamePlural);
                var content = await Request.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(content))
                {
                    throw new ArgumentException("No content");
                }
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                var statusCode = ChildSubController.Put(context, elements, bodyBuilder, resourceNamePlural, id, childId);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpDelete]
        public HttpResponseMessage Delete(string resourceNamePlural, string id, string childResourceNamePlural, string childId)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                ChildSubController.ResourceEntry = NameConvert.GetResourcePlural(childResourceNamePlural);
                // The delete result text becomes the body unchanged, with status 200 OK.
                var deleteResult = ChildSubController.Delete(context, resourceNamePlural, id, childId);
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StringContent(deleteResult, Encoding.UTF8, @"application/json");
                return response;
            }
        }

        [HttpPost]
        public async Task<HttpResponseMessage> PostAsync(string resourceNamePlural, string id, string childResourceNamePlural, string childId)
        {
            using (var context = RequestContextFactory.GetRequestContext(Request))
            {
                RestApiSecurityUtil.CheckConnect(context);
                var content = await Request.Content.ReadAsStringAsync();
                ChildSubController.ResourceEntry = NameConvert.GetResourcePlural(childResourceNamePlural);
                var bodyBuilder = new JsonBuilder(false);
                var elements = new JsonReader(content).Parse();
                // Only childId is passed here; the parent name and id from the route do not reach
                // this call.
                var statusCode = ChildSubController.Post(context, elements, bodyBuilder, childId);
                var response = Request.CreateResponse(statusCode);
                response.Content = new StringContent(bodyBuilder.ToJson(), Encoding.UTF8, @"application/json");
                return response;
            }
        }
    }
    #endregion

    #region Well-Known URIs

    /// <summary>
    /// Anonymous discovery endpoint. Every entry holds a string except ApiGateways, which holds a
    /// list of strings.
    /// </summary>
    [Route(".well-known/uris")]
    public class WellKnownUrisController : ApiController
    {
        private readonly IRestApiRequestContextFactory _requestContextFactory;
        private readonly IConfig _config;
        private readonly IServerWebServiceManagerFactory _serverWebServiceManagerFactory;

        /// <summary>
        /// The public constructor supplies the default implementations. The internal one takes the
        /// three dependencies as parameters, so other code in the assembly can pass its own.
        /// </summary>
        public WellKnownUrisController() : this(
            new RestApiRequestContextFactory(), 
            Config.Instance, 
            new ServerWebServiceManagerFactory())
        {
        }

        internal WellKnownUrisController(
            IRestApiRequestContextFactory requestContextFactory,
            IConfig config,
            IServerWebServiceManagerFactory serverWebServiceManagerFactory)
        {
            _requestContextFactory = requestContextFactory;
            _config = config;
            _serverWebServiceManagerFactory = serverWebServiceManagerFactory;
        }
        
        /// <summary>
        /// AllowAnonymous means no connect check runs, unlike the item controllers.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public IHttpActionResult Get()
        {
            var result = new Dictionary<string, object>();

            var productVersion = AssemblyProductInfo.Version;
            AppendObjectIfDefined("ProductVersion", productVersion, result);
            
            Site site;
            // This context is used only to read the home site and is disposed before the port
            // queries. A second context is opened later for the gateway lookup.
            using (var context = _requestContextFactory.GetRequestContext(Request))
            using (var siteComponent = context.CreateSiteComponent())
            {
                site = siteComponent.QueryHomeSite();
            }

            string host = null;
            
            // Takes the first address of type External. A null site or a null address list gives
            // null instead of throwing.
            var externalAddress = site?.Addresses?.FirstOrDefault(x=>x.Type == ServerAddressType.External);
            if (externalAddress != null)
            {
                // Only the host is kept from the external URL. Its scheme and port are dropped,
                // and the ports come from the web service below.
                host = new Uri(externalAddress.URL).Host;
            }
            else
            {
                // Without an external address the response holds only ProductVersion (when
                // defined), with no ports, identity provider or gateways.
                return Ok(result);
            }

            using (var serverWebservice = _serverWebServiceManagerFactory.CreateServerWebServiceManager())
            {
                var managementServerPort = serverWebservice.GetVmoServerPort();
                var managementServerSecurePort = serverWebservice.GetVmoServerSecurePort();
                
                //Something is very wrong - all other methods return 0 if failing.
                if (managementServerPort == 0 || managementServerSecurePort == 0)
                {
                    // Everything gathered so far is dropped, and the client gets a bare 500.
                    return InternalServerError();
                }  

                // For example, host h with ports 8080 and 8443 gives an http URI on 8080 and an
                // https URI on 8443. When a port equals its scheme's default, Uri.ToString leaves
                // it out of the stored text.
                var unsecureManagementServer = new UriBuilder(Uri.UriSchemeHttp, host, managementServerPort).Uri;
                var secureManagementServer = new UriBuilder(Uri.UriSchemeHttps, host, managementServerSecurePort).Uri;
                
                AppendObjectIfDefined("UnsecureManagementServer", unsecureManagementServer, result);
                AppendObjectIfDefined("SecureManagementServer", secureManagementServer, result);
            }

            // A missing setting gives null and no IdentityProvider key. A value that is not an
            // absolute URI makes the Uri constructor throw UriFormatException.
            var tmpIdpString = _config.GetAppSetting("AuthorizationServerUri", null);
            var idp = tmpIdpString != null ? new Uri(tmpIdpString) : null;
            
            AppendObjectIfDefined("IdentityProvider", idp, result);
            
            using (var context = _requestContextFactory.GetRequestContext(Request))
            using (var registeredServerComponent = context.CreateRegisteredServerComponent())
            {
                var apiGateways = registeredServerComponent.QueryRegisteredServersByType(VideoOS.Common.Services.ServiceTypes.ServiceType_GatewayService);
                // ApiGateways is added only when at least one gateway is registered. Its list
                // joins the URLs of all addresses of all gateways, in query order.
                if (apiGateways != null && apiGateways.Any())
                {
                    var gatewayUris = new List<string>();
                    foreach (var gateway in apiGateways)
                    {
                        gatewayUris.AddRange(gateway.Addresses.Select(address => address.URL.ToString()));
                    }
                    result.Add("ApiGateways", gatewayUris);
                }
            }

            return Ok(result);
        }

        /// <summary>
        /// Null values leave the key out; other values are stored as their ToString text, so Uri
        /// objects become strings. Dictionary.Add throws on a duplicate key, and Get uses each key
        /// only once.
        /// </summary>
        private static void AppendObjectIfDefined(string key, object obj, Dictionary<string, object> result)
        {
            if (obj != null)
            {
                result.Add(key, obj.ToString());                
            }
        }
    }
    #endregion
}
