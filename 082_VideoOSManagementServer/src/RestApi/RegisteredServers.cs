/*
 * Exposes registered services over REST. GET lists them or returns one by Guid, POST registers a
 * new one, DELETE unregisters one, and PATCH changes the enabled state, custom data, data
 * collector or URIs of an existing one. Each action opens a request context from the injected
 * factory and disposes it before returning, and reads or writes service data through
 * RegisteredServerServiceHandling and RegisteredServer. Incoming JSON binds to
 * RegistrationServiceData and RegistrationServiceEndpoint. POST checks the fields, URIs and
 * endpoint definitions before registering, and turns the endpoints into an XML string. Outgoing
 * services are flattened by ConvertProperties into dictionaries with lowercase keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Logging;
using VideoOS.Management.Server.SecurityModel;
using VideoOS.Management.Server.Services;
using VideoOS.Server.ConfigurationAPI.Messages;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// The optional id segment selects one registration by its Guid. Each action checks for itself
    /// whether the id must be present or must be absent.
    /// </summary>
    [Route("api/registeredServices/{id?}")]
    public class RegisteredServicesController : ApiController
    {
        /// <summary>
        /// Produces the per-request context that every action opens in a using block; it is set
        /// once at construction.
        /// </summary>
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        /// <summary>
        /// The parameterless constructor wires in the default factory, while the internal
        /// constructor accepts any other factory.
        /// </summary>
        public RegisteredServicesController() : this(new RestApiRequestContextFactory())
        {
        }

        internal RegisteredServicesController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        /// <summary>
        /// AllowAnonymous lets callers read registrations without authenticating, unlike the other
        /// actions.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public IHttpActionResult Get(string id = null )
        {
            // Receives an "array" entry for the list call or a "data" entry for a single service,
            // never both.
            var response = new Dictionary<string, dynamic>();
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                using (var regServiceDataComponent = requestContext.CreateRegisteredServerComponent())
                {
                    if (id == null)
                    {
                        // The cast of the request's Disabled parameter decides whether disabled
                        // services appear in the list.
                        var includeDisabled = (bool)requestContext.RestApiRequestParameters.Disabled;
                        // VMSinternal is matched case-insensitively, and any non-null value counts
                        // as set whatever its content.
                        var vmsInternal = requestContext.RestApiRequestParameters.Parameters.FirstOrDefault(p =>
                            p.Key.Equals("VMSinternal", StringComparison.OrdinalIgnoreCase)).Value != null;
                        // Services are looked up for the caller's remote IP address.
                        var services = RegisteredServerServiceHandling.GetServices(requestContext, requestContext.RemoteIPAddress, includeDisabled);
                        // Filter services if vmsInternal parameter is not set
                        var objects = new List<dynamic>();
                        foreach (var service in services)
                        {
                            // Without VMSinternal, services whose type is in MeltaLioServiceTypes
                            // are left out of the list.
                            if (!vmsInternal && IsServiceMeltaLioType(service.type))
                                continue;
                            // Each kept service is flattened to the same shape that the
                            // single-service branch returns.
                            objects.Add(ConvertProperties(service));
                        }
                        response.Add("array", objects.ToArray());
                    }
                    else
                    {
                        Guid parsed;
                        if (Guid.TryParse(id, out parsed) == false)
                        {
                            return BadRequest("Incorrect id");
                        }
                        // This lookup always includes disabled services, so a disabled
                        // registration can still be fetched by id. It matches on the instance
                        // Guid.
                        var model = RegisteredServerServiceHandling.GetServices(requestContext, requestContext.RemoteIPAddress, true).FirstOrDefault(s => s.instance == parsed);
                        if (model == null)
                            return NotFound();
                        response.Add("data", ConvertProperties(model));
                    }
                }
            }
            return Ok(response);
        }

        [HttpPost]
        public IHttpActionResult Post([FromBody] RegistrationServiceData postContent, string id = null)
        {
            var response = new Dictionary<string, dynamic>();
            // Can't post on specific service, need to post on all registered services
            if (id != null)
            {
                return BadRequest("Cannot post on a specific service registration");
            }
            // A missing or unbindable body arrives as null and is raised as an exception rather
            // than returned as BadRequest.
            if (postContent == null)
                throw new ArgumentException("Invalid json format");

            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // name, serviceType, id and description are required and raise
                // ArgumentNullException when absent. customData may be null and is stored as an
                // empty string further down.
                var name = GetString("name", postContent.name, false);
                // serviceType and id must also parse as Guids, otherwise ArgumentException is
                // raised.
                var serviceType = GetGuid("serviceType", postContent.serviceType, false);
                var serverId = GetGuid("serverId", postContent.id, false);
                var description = GetString("description", postContent.description, false);
                var customData = GetString("customData", postContent.customData, true);
                // Endpoints are validated while the XML is built, so an invalid endpoint fails the
                // request before anything is registered.
                var endpoints = ExtractEndpointsAsXml(postContent.endpoints);

                // Catches an empty name, which GetString lets through because it rejects only
                // null.
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentException("name cannot be blank");
                if (postContent.uris == null)
                    throw new ArgumentNullException("uris");
                // Valitate the URIs being used for registration
                foreach (var uri in postContent.uris)
                {
                    // A URI only has to be accepted by Uri.TryCreate in RelativeOrAbsolute mode.
                    ValidateUri(uri);
                }
                // Check for an existing entry with this ServerId
                if (RegisteredServer.QueryAllRegisteredServers(requestContext, true).FirstOrDefault(s => s.IDServer == serverId) != null)
                    throw new ArgumentException("Duplicate id");

                // The service is registered under the id from the body, which is also the Guid
                // used in the returned path.
                RegisteredServerServiceHandling.RegisterServiceWithEndpoints(requestContext, serviceType, serverId, postContent.uris, name, description, customData ?? string.Empty, endpoints);

                response.Add("name", name);
                response.Add("path", $"registeredServices/{serverId}");
                // Returns 201 with a relative location built from the server id, for example
                // registeredServices/<guid>, and echoes the name and path in the body.
                return Created($"registeredServices/{serverId}", response);
            }
        }

        [HttpDelete]
        public IHttpActionResult Delete(string id = null )
        {
            Guid parsed;
            var response = new Dictionary<string, dynamic>();
            // Delete needs an id that parses as a Guid. Either failure returns 400 before any
            // request context is opened.
            if (id == null)
            {
                return BadRequest("Id required");
            }
            if (Guid.TryParse(id, out parsed) == false)
            {
                return BadRequest("Incorrect id");
            }

            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // First check that service is registered, otherwise return NotFound
                if (RegisteredServer.QueryAllRegisteredServers(requestContext, true).FirstOrDefault(s => s.IDServer == parsed) == null)
                    return NotFound();
                // Reached only after the existence check, so an unknown id yields 404 instead of a
                // call to UnregisterService.
                RegisteredServer.UnregisterService(requestContext, parsed);
            }

            return Ok();
        }

        [HttpPatch()]
        public IHttpActionResult Patch([FromBody] RegistrationServiceData postContent, string id = null)
        {
            // Each body field is applied on its own and only when present; fields that are absent
            // leave the stored value unchanged.
            Guid parsed;
            var response = new Dictionary<string, dynamic>();
            if (id == null)
            {
                return BadRequest("Id required");
            }
            if (Guid.TryParse(id, out parsed) == false)
            {
                return BadRequest("Incorrect id");
            }

            if (postContent == null)
                throw new ArgumentException("Invalid json format");

            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // Disabled services are included in the lookup, so a disabled service can be found
                // and re-enabled.
                var regServiceData = RegisteredServerServiceHandling.GetServices(requestContext, requestContext.RemoteIPAddress, true).FirstOrDefault(s => s.instance == parsed);
                if (regServiceData == null)
                    return NotFound();

                // enabled is nullable, so leaving it out means no change while false disables the
                // service.
                if (postContent.enabled.HasValue)
                    RegisteredServer.EnableService(requestContext, parsed, postContent.enabled.Value);

                if (postContent.customData != null)
                    RegisteredServer.SetServiceData(requestContext, parsed, postContent.customData);

                // dataCollectorId arrives as a string and must parse as an int, otherwise
                // ArgumentException is raised.
                if (postContent.dataCollectorId != null)
                    RegisteredServer.UpdateDataCollectorsForRegisteredServers(requestContext, parsed, GetInt("dataCollectorId", postContent.dataCollectorId));

                // New URIs re-register the service with its stored type, instance, name,
                // description and endpoint definition. Custom data from this body takes priority
                // over the stored value.
                if (postContent.uris != null)
                {
                    // Register with existing information retrieved from the registered service entry
                    RegisteredServerServiceHandling.RegisterServiceWithEndpoints(requestContext, 
                        regServiceData.type,
                        regServiceData.instance,
                        postContent.uris,
                        regServiceData.name,
                        regServiceData.description,
                        postContent.customData ?? regServiceData.customData,
                        regServiceData.endpointdefinition);
                }

                // The body of the response is an empty dictionary.
                return Ok(response);
            }
        }

        /// <summary>
        /// Returns the value unchanged, including an empty string. Only null is rejected, and only
        /// when nullAllowed is false.
        /// </summary>
        private static string GetString(string name, string value, bool nullAllowed)
        {
            if (value == null && nullAllowed == false)
                throw new ArgumentNullException(name);
            return value;
        }

        /// <summary>
        /// A disallowed null raises ArgumentNullException. Text that does not parse as a Guid
        /// raises ArgumentException naming the field.
        /// </summary>
        private static Guid GetGuid(string name, string value, bool nullAllowed)
        {
            Guid parsedValue;

            if (value == null && nullAllowed == false)
                throw new ArgumentNullException(name);
            if (Guid.TryParse(value, out parsedValue) == false)
            {
                throw new ArgumentException(name + " must be a Guid");
            }
            return parsedValue;
        }

        /// <summary>
        /// Parses with int.TryParse, so null, empty or out-of-range text such as 3000000000 raises
        /// ArgumentException naming the field.
        /// </summary>
        private static int GetInt(string name, string value)
        {
            int parsedValue;

            if (int.TryParse(value, out parsedValue) == false)
            {
                throw new ArgumentException(name + " must be an integer");
            }
            return parsedValue;
        }

        /// <summary>
        /// Service types that GET leaves out of the list unless VMSinternal is given. The shown
        /// code reads the list only through IsServiceMeltaLioType.
        /// </summary>
        private static List<Guid> MeltaLioServiceTypes = new List<Guid>
        {
            VideoOS.Common.Services.ServiceTypes.ServiceType_CorporateService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_AuthorizationServer,
            VideoOS.Common.Services.ServiceTypes.ServiceType_LegacyLogService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_LogService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_MobileService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_ReportService,
        };

        /// <summary>
        /// Performs a linear Contains over the seven listed types.
        /// </summary>
        static private bool IsServiceMeltaLioType(Guid serviceType)
        {
            return MeltaLioServiceTypes.Contains(serviceType);
        }

        private static string ExtractEndpointsAsXml(RegistrationServiceEndpoint[] endpoints)
        {
            // XmlResolver is null on both the document and the reader, so loading resolves no
            // external resources.
            var doc = new System.Xml.XmlDocument
            {
                XmlResolver = null
            };
            var rs = new System.IO.StringReader("<endpoints></endpoints>");
            var settings = new System.Xml.XmlReaderSettings()
            {
                XmlResolver = null
            };
            var reader = System.Xml.XmlReader.Create(rs, settings);
            doc.Load(reader);
            var endpointsNode = doc.SelectSingleNode("endpoints");
            if (endpoints != null)
            {
                foreach (var endpoint in endpoints)
                {
                    // A missing description is replaced with an empty string in the caller's
                    // object, so the description element is always written.
                    if (endpoint.description == null)
                        endpoint.description = string.Empty;
                    if (string.IsNullOrEmpty(endpoint.name))
                        throw new ArgumentException("name must be defined");
                    if (string.IsNullOrEmpty(endpoint.uri))
                        throw new ArgumentException("uri must be defined");
                    if (string.IsNullOrEmpty(endpoint.authentication))
                        throw new ArgumentException("authentication must be defined");
                    // authentication must name an AuthenticationType member. This Enum.TryParse
                    // overload is case-sensitive and also accepts numeric strings.
                    if (Enum.TryParse(endpoint.authentication, out AuthenticationType _) == false)
                        throw new ArgumentException("authentication invalid, must be one of: Windows,Basic,Token,OAuth");
                    var ep = doc.CreateNode(System.Xml.XmlNodeType.Element, "endpoint", null);
                    System.Xml.XmlElement name = doc.CreateElement("name");
                    name.InnerText = endpoint.name;
                    ep.AppendChild(name);
                    var description = doc.CreateElement("description");
                    description.InnerText = endpoint.description;
                    ep.AppendChild(description);
                    var authentication = doc.CreateElement("authenticationmode");
                    authentication.InnerText = endpoint.authentication;
                    ep.AppendChild(authentication);
                    var uri = doc.CreateElement("servicepath");
                    uri.InnerText = endpoint.uri.ToString();
                    ep.AppendChild(uri);
                    // Since Uri is a derived property in the ServiceEndpointHandler we need to define and extract the scheme
                    //  within the endpoint definition XML
                    if (Uri.TryCreate(endpoint.uri, UriKind.RelativeOrAbsolute, out var uriObject))
                    {
                        // Define Scheme node
                        var uriScheme = doc.CreateElement("scheme");
                        uriScheme.InnerText = uriObject.Scheme;
                        ep.AppendChild(uriScheme);
                    }
                    else
                    {
                        // Raised when Uri.TryCreate cannot parse the endpoint uri at all.
                        throw new ArgumentException("Scheme on uri invalid");
                    }
                    // Any failing endpoint throws, so the method never returns partial XML.
                    endpointsNode.AppendChild(ep);
                }
            }
            
            // The serialized string is what Post passes as the endpoints argument of
            // RegisterServiceWithEndpoints.
            return doc.OuterXml;
        }

        /// <summary>
        /// Throws only when Uri.TryCreate rejects the text in RelativeOrAbsolute mode; a null uri
        /// is also rejected.
        /// </summary>
        private static void ValidateUri(string uri)
        {
            if (Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out var uriObject))
            {
                // Valid URI
                return;
            }
            throw new ArgumentException("Invalid URI format");
        }

        /// <summary>
        /// Builds a dictionary whose keys mirror RegistrationServiceData, so a GET result has the
        /// same field names as a POST or PATCH body. The id comes from the instance Guid, and each
        /// endpoint becomes uri, name, description and authentication.
        /// </summary>
        internal static object ConvertProperties(ServiceInfoHandler service)
        {
            var endpoints = new List<object>();
            foreach (var endpoint in service.endpoints)
            {
                var ep = new Dictionary<string, dynamic>
                {
                    { "uri", endpoint.uri },
                    { "name", endpoint.name },
                    { "description", endpoint.description },
                    { "authentication", endpoint.authentication }
                };
                endpoints.Add(ep);
            }
            return new Dictionary< string, dynamic>
            {
                { "name", service.name },
                { "description", service.description },
                { "id", service.instance },
                { "enabled", service.enabled },
                { "trusted", service.trusted },
                { "serviceType", service.type },
                { "customData", service.customData },
                { "dataCollectorId", service.dataCollectorId },
                { "endpoints", endpoints.ToArray() },
                { "uris", service.uri },
            };
        }
    }

    /// <summary>
    /// JSON body bound for POST and PATCH. The Guids and dataCollectorId are strings that the
    /// controller parses, and the nullable bools let PATCH tell an absent field apart from false.
    /// </summary>
    public class RegistrationServiceData
    {
        public string name { get; set; }
        public string description { get; set; }
        public string id { get; set; }
        public string serviceType { get; set; }
        public bool? enabled { get; set; }
        public string customData { get; set; }
        public RegistrationServiceEndpoint[] endpoints { get; set; }
        public string[] uris { get; set; }
        public bool? trusted { get; set; }
        public string dataCollectorId { get; set; }
    }
    /// <summary>
    /// A single endpoint entry in the body; every field except description must be non-empty when
    /// POSTed.
    /// </summary>
    public class RegistrationServiceEndpoint
    {
        public string uri { get; set; }
        public string authentication { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
}
