/*
 * Serves security namespaces over REST. GET lists every namespace or returns one by Guid, and POST
 * lets an administrator create a user-defined namespace from a JSON body. Both paths convert
 * SecurityNamespaceInfo through SecurityNamespaceToDataModel, which adds a self relation, the
 * action list, a resource type and a time profile mask derived from that type. Creation validates
 * the id, requires the GENERIC_READ and ADMIN_SECURITY actions, uppercases the id, fixes the
 * structure to hierarchical and hands the result to the security manager service. A
 * RoleCreationException from that service is reported as a clash of name or id.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Web.Http;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.DataProvider;
using System.Linq;
using System.Security.Claims;
using VideoOS.Common.Security;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Mapi;
using VideoOS.Management.Server.RestApi.Models;
using Newtonsoft.Json.Linq;
using VideoOS.Management.Server.Logging;
using VideoOS.Server.ConfigurationAPI;
using VideoOS.Server.ConfigurationAPI.Messages;
using System.Security.Policy;
using VideoOS.Management.Server.Items;
using VideoServicesClient;
using VideoOS.Management.Server.Services;
using VideoOS.Management.Server.SecurityModel;

namespace VideoOS.Management.Server.RestApi
{
    // Inside the namespace: VideoOS.Management.Server.SecurityAction would otherwise be found first.
    using SecurityAction = VideoOS.Management.Server.RestApi.Models.SecurityAction;

    /// <summary>
    /// pathId is the namespace Guid. POST rejects it, and GET without it lists all namespaces.
    /// </summary>
    [Route("api/securityNamespaces/{pathId?}")]
    public class SecurityNamespaceController : ApiController
    {
        /// <summary>
        /// Produces the per-request context used by both actions; it is set once in the
        /// constructor.
        /// </summary>
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        /// <summary>
        /// The parameterless constructor wires in the default factory, while the internal
        /// constructor accepts another factory.
        /// </summary>
        public SecurityNamespaceController() : this(new RestApiRequestContextFactory())
        {
        }

        internal SecurityNamespaceController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        [HttpGet]
        public IHttpActionResult Get(string pathId = null)
        {

            var response = new Dictionary<string, dynamic>();
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                if (pathId == null)
                {
                    //securityNamespaces with tasks not supported
                    if (requestContext.RestApiRequestParameters.Tasks)
                    {
                        // Answers a tasks request with an empty tasks list instead of an error,
                        // before the security manager is consulted.
                        var tasks = new List<dynamic>();
                        response.Add($"tasks", tasks);
                        return Ok(response);
                    }

                    // List entire hierarchy
                    var securityManagerService = requestContext.GetService<SecurityManagerService>();
                    var securityNamespaces = new List<dynamic>();
                    // Each namespace's NamespaceInfo is converted in the same way as in the
                    // single-item branch.
                    foreach (var securityNamespace in securityManagerService.GetSecurityNamespaces(requestContext))
                    {
                        securityNamespaces.Add(SecurityNamespaceToDataModel(securityNamespace.NamespaceInfo));
                    }
                    response["array"] = securityNamespaces.ToArray();
                }
                else
                {
                    // A pathId that is not a Guid raises ArgumentException instead of returning a
                    // BadRequest result.
                    if (!Guid.TryParse(pathId, out var parsed))
                        throw new ArgumentException("Invalid id");

                    var securityNamespace = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, parsed);
                    // An unknown Guid surfaces as a path-not-found fault exception rather than a
                    // NotFound result.
                    if (securityNamespace == null)
                        throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException();
                    response["data"] = SecurityNamespaceToDataModel(securityNamespace.NamespaceInfo);
                }
            }
            return Ok(response);
        }

        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent, string pathId = null)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                if (pathId != null)
                {
                    throw new ArgumentException("No support for using URL with an id");
                }

                // Only administrators may create namespaces; other callers get 401 before the body
                // is read.
                if (requestContext.GetService<SecurityManagerService>().IsAdministrator(requestContext) == false)
                {
                    return Unauthorized();
                }
                
                // Creation is the only POST without a task parameter, and any task value gives
                // 400.
                if (requestContext.RestApiRequestParameters.Task == null)
                {
                    var response = PostCreateSecurityNamespace(requestContext, postContent, out SecurityNamespaceModel securityNamespaceDataModel);
                    // The location is built from the created model's id, which is the id from the
                    // body in uppercase, for example securityNamespaces/ABC...
                    return Created("securityNamespaces/" + securityNamespaceDataModel.id, response);
                }

                return BadRequest("Unknown task");
            }
        }

        /// <summary>
        /// The resource type is computed once and feeds both resourceType and the time profile
        /// mask, so the two always agree.
        /// </summary>
        private static SecurityNamespaceModel SecurityNamespaceToDataModel(SecurityNamespaceInfo securityNamespaceInfo)
        {
            var selfRelation = new PathDataModel
            {
                Type = "securityNamespaces",
                Id = securityNamespaceInfo.NamespaceId
            };

            var relations = new RelationsDataModel
            {
                self = selfRelation
            };
      
            var resourceType = ConvertSecurityNamespaceToResourceType(securityNamespaceInfo);

            return new SecurityNamespaceModel()
            {
                name = securityNamespaceInfo.Name,
                displayName = securityNamespaceInfo.DisplayName,
                id = securityNamespaceInfo.NamespaceId,
                resourceType = resourceType,
                userDefined = securityNamespaceInfo.UserDefined,
                structure = securityNamespaceInfo.Structure,
                securityActions = BuildActions(securityNamespaceInfo),
                relations = relations,
                relatedTimeprofileMask = SecurityPermissionDataTranslater.GetPossibleTimeprofileMask(resourceType),
            };
        }

        /// <summary>
        /// Copies each action's name, display name, visibility and permission bit, keeping the
        /// order of the definitions.
        /// </summary>
        private static SecurityAction[] BuildActions(SecurityNamespaceInfo securityNamespaceInfo)
        {
            var actions = new List<SecurityAction>();

            foreach(var actionDefinition in securityNamespaceInfo.Actions)
            {
                actions.Add(new SecurityAction()
                {
                    name = actionDefinition.Name,
                    displayName = actionDefinition.DisplayName,
                    visible = actionDefinition.Visible,
                    securityMask = actionDefinition.PermissionBit
                });
            }

            return actions.ToArray();
        }

        /// <summary>
        /// Property names read from the POST body and from each entry in its securityActions array.
        /// </summary>
        internal const string JsonField_name = "name";
        internal const string JsonField_displayName = "displayName";
        internal const string JsonField_id = "id";
        internal const string JsonField_securityActions = "securityActions";
        internal const string JsonField_visible = "visible";

        /// <summary>
        /// Reads name, displayName and id, then turns every securityActions entry into an
        /// ActionDefinition with PermissionBit 0 and the uppercased namespace id. The built model
        /// comes back through the out parameter, and the response body wraps it under "result".
        /// </summary>
        private static Dictionary<string, dynamic> PostCreateSecurityNamespace(IGeminiRequestContext requestContext, JObject postContent, out SecurityNamespaceModel securityNamespaceDataModel)
        {
            var name = JObjectUtil.GetStringValue(postContent, JsonField_name);
            var displayName = JObjectUtil.GetStringValue(postContent, JsonField_displayName);
            var id = JObjectUtil.GetStringValue(postContent, JsonField_id);
            // The id only has to parse as a Guid. The namespace id is the string as sent,
            // converted to uppercase.
            if (!Guid.TryParse(id, out var _))
            {
                throw new ConfigurationApi.PropertyInvalidException("id must be valid GUID", JsonField_id);
            }

            var securityActions = postContent.GetValue(JsonField_securityActions);
            if (securityActions == null)
            {
                // Without a securityActions property the request fails with the property named in
                // the error.
                throw new ConfigurationApi.PropertyInvalidException($"property missing", JsonField_securityActions);
            }
            var actions = new List<ActionDefinition>();
            bool foundGenericAction = false;
            bool foundAdminAction = false;
            foreach (var action in securityActions.Children())
            {
                // Each array entry is converted to a JObject so its name, displayName and visible
                // fields can be read like the top-level ones.
                var jActionObject = action.ToObject<JObject>();
                var actionName = JObjectUtil.GetStringValue(jActionObject, JsonField_name);
                var actionDisplayName = JObjectUtil.GetStringValue(jActionObject, JsonField_displayName);
                var actionVisible = JObjectUtil.GetBoolValue(jActionObject, JsonField_visible);
               
                actions.Add(new ActionDefinition()
                {
                    Name = actionName,
                    DisplayName = actionDisplayName,
                    Visible = actionVisible,
                    PermissionBit = 0uL, // user-defined action added to end
                    NamespaceId = id.ToUpper()
                });

                // Check for required GENERIC_READ and ADMIN_SECURITY
                if (actionName == "GENERIC_READ")
                    foundGenericAction = true;
                // Both names are compared case-sensitively, so "generic_read" does not satisfy the
                // requirement.
                if (actionName == "ADMIN_SECURITY")
                {
                    foundAdminAction = true;
                    // First time implementation doesn't allow for the VMS to display this action on any product
                    if (actionVisible == true)
                        throw new ConfigurationApi.PropertyInvalidException("The ADMIN_SECURITY action cannot be visible on all products, and must be false");
                }
            }

            // The required actions are checked after the whole array is read, so their position in
            // it does not matter; duplicate names are not rejected here.
            if (!foundGenericAction)
                throw new ConfigurationApi.PropertyInvalidException($"Actions must contain a definition for GENERIC_READ", JsonField_securityActions);
            if (!foundAdminAction)
                throw new ConfigurationApi.PropertyInvalidException($"Actions must contain a definition for ADMIN_SECURITY", JsonField_securityActions);

            // Separator, Structure and UserDefined are fixed here, whatever the body contains.
            var securityNamespaceInfo = new SecurityNamespaceInfo()
            {
                NamespaceId = id.ToUpper(), // id must be uppercase currently
                Name = name,
                DisplayName = displayName,
                Separator = '/', // Default to a separator character
                Structure = (int)SecurityNamespaceStructure.Hierarchical, // First time implementation only supports SecurityNamespaceStructure.Hierarchical (a tree)
                UserDefined = true,
                Actions = actions
            };

            // Only RoleCreationException is translated into an ArgumentException; other exceptions
            // propagate unchanged.
            try
            {
                requestContext.GetSecurityManagerService().CreateSecurityNamespace(requestContext, securityNamespaceInfo, Guid.Empty.ToString());
            }
            catch (RoleCreationException)
            {
                // Role creation would have failed because either the id or the name exists
                throw new ArgumentException("Either name or id already exists");
            }

            // The model is built from the local info object, so its resource type is the
            // uppercased id itself because UserDefined is true.
            securityNamespaceDataModel = SecurityNamespaceToDataModel(securityNamespaceInfo);
            return new Dictionary<string, dynamic>()
            {
                ["result"] = securityNamespaceDataModel
            };
        }

        /// <summary>
        /// Maps the Guids of built-in namespaces to REST resource collection names. Two entries map
        /// to an empty string, which is the same result as an unmapped Guid.
        /// </summary>
        private static Dictionary<Guid, string> securityNamespaceToResource = new Dictionary<Guid, string>
        {
            { new Guid("623D03F8-C5D5-46BC-A2F4-4C03562D4F85"), "cameras" },
            { new Guid("6339122C-04F5-41F2-B3E3-3555997CFCEF"), "failoverRecorders" },
            { new Guid("F97772D8-7B6D-4EA4-B6B5-EE4EA010FA2C"), "hardware" },
            { new Guid("3ED79EF0-EE2F-40B8-A49A-17E9380C5932"), "inputEvents" },
            { new Guid("988D493D-1597-4BE6-AFF0-396BFD5D047A"), "matrix" },
            { new Guid("EDE4D51C-F691-4894-9C0B-C3AE096DC04D"), "metadata" },
            { new Guid("15F48F88-CA89-4926-9A84-2B02864EC77A"), "microphones" },
            { new Guid("A95FCE90-753D-4CB7-86FB-F8CAD9F93B67"), "outputs" },
            { new Guid("9710735D-EB10-44EA-888D-FA8AB05A6433"), "recordingServers" },
            { new Guid("C24C91A7-7D89-459B-B78E-C4548C74640D"), "rules" },
            { new Guid("875F4A4E-4D78-4A8D-A978-290227253475"), "childSites" },
            { new Guid("8732FCAC-A63C-46EA-9683-532B4C6644E7"), "videoWalls" },
            { new Guid("48B602BC-E752-4BBF-8E2A-7DE01F53A6DD"), "speakers" },
            { new Guid("2D4048FA-41DA-435A-A800-2419137E4A3E"), string.Empty },
            { new Guid("D4FF31CD-D9AC-46DF-8E92-5B545D191BAF"), "userDefinedEvents" },
            { new Guid("EC543C56-ADF7-4600-B9AD-97E166552BE9"), "viewGroups" },
            { new Guid("C201AE6F-6FF3-41D4-BCBF-0F9DB5049988"), string.Empty },
            { new Guid("E9914E39-A67A-496C-A3C1-5B4AAAB28F15"), "sites" },
            { new Guid("55BF1320-0224-48C7-8F57-BD41090576C8"), "metadataSearch" },
            { new Guid("D2D396E4-819E-4226-AA7F-AF36896D78BC"), "saveSearches" }
        };

        /// <summary>
        /// A user-defined namespace uses its own id as the resource type. A built-in id must parse
        /// as a Guid, because new Guid throws FormatException otherwise.
        /// </summary>
        private static string ConvertSecurityNamespaceToResourceType(SecurityNamespaceInfo securityNamespaceInfo)
        {
            if (securityNamespaceInfo.UserDefined)
                return securityNamespaceInfo.NamespaceId.ToString();

            // Parsing to a Guid makes the lookup independent of the letter case and format of the
            // stored id.
            var securityNamespaceId = new Guid(securityNamespaceInfo.NamespaceId);
            
            if (securityNamespaceToResource.TryGetValue(securityNamespaceId, out string resourceType))
            {
                // Recognized built-in securityNamespaceId
                return resourceType;
            }

            // Return nothing...
            // This is where we end up if a namespace is unknown to us or the dictionary simply does not contain a mapping and it is built in
            return string.Empty;
        }
    }
}
