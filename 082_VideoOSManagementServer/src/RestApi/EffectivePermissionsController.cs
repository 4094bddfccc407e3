/*
 * Answers GET requests with the effective permission masks for one security namespace, wrapped in
 * a dictionary under the key "data". Get calls ValidateGet to resolve the namespace and the
 * optional query parameters. It then returns either a fixed administrator result or per-object
 * masks from BuildUserResult. A query about another user or role is allowed only for an
 * administrator caller, and the target identity's role membership then decides which result is
 * built. BuildUserResult queries each object path under a static lock, merges masks by object id,
 * and uses TrimPath to turn paths into guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.Server.RestApi.Models;
using VideoOS.Management.Server.Service;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// The namespace id is optional in the route, but ValidateGet throws ArgumentException when it
    /// is absent.
    /// </summary>
    [Route("api/effectivePermissions/{namespaceId?}")]
    public class EffectivePermissionsController : ApiController
    {
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        public EffectivePermissionsController()
            : this(new RestApiRequestContextFactory())
        {
        }

        /// <summary>
        /// Lets a different request context factory be supplied; the parameterless constructor
        /// passes a new RestApiRequestContextFactory.
        /// </summary>
        internal EffectivePermissionsController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        /// <summary>
        /// Get privileges for a security namespace. The parameter is a security namespace id, like: /effectivePermissions/623D03F8-C5D5-46BC-A2F4-4C03562D4F85
        /// </summary>
        [HttpGet]
        public IHttpActionResult Get(string namespaceId = null)
        {
            // The context is disposed when the using block ends, after the response object has
            // been built.
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // Throws ArgumentException for a missing namespace id, one that is not a guid, or
                // one with no matching namespace; otherwise fills all five out values.
                ValidateGet(requestContext, namespaceId, out var isAdministrator, out var geminiSecurityNamespace, out var objectIds, out var roleId, out var userSid);

                // Either parameter means the caller is asking about some other principal rather
                // than itself.
                if (userSid != null || roleId != null)
                {
                    if (!isAdministrator)
                        return BadRequest(@"Only administrators can query effective permissions for other users or roles.");

                    // When both are given, roleId wins and userSid is ignored.
                    if (roleId == null)
                        roleId = userSid;

                    // we have a valid administrator, we need to see if the role sid is an administrator
                    var identity =
                        IdentityCache.ReadIdentityFromCache(requestContext, roleId, QueryMembership.Expanded);

                    // From here isAdministrator describes the target identity, not the caller; an
                    // identity missing from the cache counts as non-administrator.
                    isAdministrator = identity != null && identity.MemberOfRoles.Contains(SecurityManager.AdministratorRoleId);

                    if (!isAdministrator)
                    {
                        // Passing roleId as userSid makes every mask query run for that principal
                        // and skips the caller's private view group.
                        var userResult = BuildUserResult(requestContext, geminiSecurityNamespace, objectIds, roleId);

                        var responseObject =
                            new Dictionary<string, object> { { "data", userResult } };
                        return Ok(responseObject);
                    }
                }

                // Reached for the caller's own permissions, or when the queried principal is an
                // administrator.
                var results = isAdministrator
                    ? BuildAdminResult(namespaceId)
                    : BuildUserResult(requestContext, geminiSecurityNamespace, objectIds);

                var responseDict =
                    new Dictionary<string, object> { { "data", results } };

                return Ok(responseDict);
            }
        }

        private static void ValidateGet(IRestApiRequestContext requestContext, string securityNamespaceId, out bool isAdministrator, out IGeminiSecurityNamespace geminiSecurityNamespace, out string[] objectIds, out string roleId, out string userSid)
        {
            if (securityNamespaceId == null)
                throw new ArgumentException(
                    "namespaceId must be provided, like:  /effectivePermissions/623D03F8-C5D5-46BC-A2F4-4C03562D4F85 ");

            if (!Guid.TryParse(securityNamespaceId, out Guid securityNamespaceGuid))
                throw new ArgumentException("Invalid security namespace id");

            var securityManagerService = ((IGeminiRequestContext) requestContext).GetService<SecurityManagerService>();

            geminiSecurityNamespace = securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceGuid);
            if (geminiSecurityNamespace == null)
                throw new ArgumentException("Invalid security namespace id");

            isAdministrator = securityManagerService.IsAdministrator(requestContext);

            objectIds = null;
            roleId = null;
            userSid = null;
            // Each key is matched exactly and case-sensitively; objectIds is split on commas
            // without trimming, so "a,b" gives ["a","b"].
            if (requestContext.RestApiRequestParameters.Parameters != null)
            {
                var objectIdsString = requestContext.RestApiRequestParameters.Parameters
                    .FirstOrDefault(k => k.Key == "objectIds").Value;
                if (objectIdsString != null)
                    objectIds = objectIdsString.Split(',');

                roleId = requestContext.RestApiRequestParameters.Parameters.FirstOrDefault(k => k.Key == "roleId").Value;

                userSid = requestContext.RestApiRequestParameters.Parameters.FirstOrDefault(k => k.Key == "userSid").Value;
            }
        }

        /// <summary>
        /// Returns only the administrator flag with an empty object list; the id is the route
        /// string uppercased.
        /// </summary>
        private EffectivePermissionsModel BuildAdminResult(string namespaceId)
        {
            return new EffectivePermissionsModel
            {
                id = namespaceId.ToUpper(),
                isAdministrator = true,
                objectPermissions = new ObjectPermissionsModel[] { },
            };
        }

        /// <summary>
        /// A null userSid means the authenticated caller's own permissions; otherwise masks are
        /// queried on behalf of that sid.
        /// </summary>
        private EffectivePermissionsModel BuildUserResult(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string[] objectIds, string userSid = null)
        {
            var objectPermissions = new List<ObjectPermissionsModel>();
            var objectPermissionsById = new Dictionary<Guid, ObjectPermissionsModel>();

            // Entries with the same id are merged by OR, so masks 0x1 then 0x4 give one entry with
            // 0x5; the list keeps first-seen order for the response.
            void AddOrMergePermissions(Guid objectId, ulong mask)
            {
                if (objectPermissionsById.TryGetValue(objectId, out var existing))
                {
                    existing.mask |= mask;
                    return;
                }

                var op = new ObjectPermissionsModel
                {
                    id = objectId,
                    mask = mask,
                };
                objectPermissionsById.Add(objectId, op);
                objectPermissions.Add(op);
            }

            // The read bit is both the test for including an ordinary object and a bit always
            // added to an included object's mask.
            var readMask = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == "GENERIC_READ")
                .PermissionBit;
            var securityNamespaceId = new Guid(securityNamespace.NamespaceInfo.NamespaceId);
            var securityObjectCacheService = requestContext.GetSecurityObjectCacheService();
            // Without explicit ids, the ManagementServer namespace is checked through its single
            // XPCO path, and other namespaces through every object the cache holds for them.
            if (objectIds == null)
            {
                if (securityNamespaceId == SecurityNamespaceIdentifier.ManagementServer)
                {
                    objectIds = new[] { @"XPCO" };
                }
                else
                {
                    objectIds = securityObjectCacheService.GetSecurityObjectsInSecurityNamespace(
                        requestContext, securityNamespaceId, securityNamespace.NamespaceInfo.UserDefined);
                }
            }

            // Guid.Empty here means there is no private view group to exclude from the loop.
            var serverGroupId = Guid.Empty;
            if (securityNamespaceId == SecurityNamespaceIdentifier.ViewGroup && userSid == null)
            {
                // The private view group is evaluated for the authenticated user only when their
                // own permissions are requested.
                var privateViewGroupPermissions = ConstructPrivateViewGroupMask(requestContext, securityNamespace);
                // Adding this first and remembering its id means loop entries for the same group
                // are skipped, so its mask comes only from ConstructPrivateViewGroupMask.
                AddOrMergePermissions(privateViewGroupPermissions.id, privateViewGroupPermissions.mask);
                serverGroupId = privateViewGroupPermissions.id;
            }

            // The lock is static, so permission queries are serialized across all controller
            // instances in the process.
            lock (_securityModelLock)
            {
                foreach (var path in objectIds)
                {
                    var ace = userSid == null
                        ? securityNamespace.QueryPermissionMask(requestContext, path)
                        : securityNamespace.QueryPermissionMaskForOther(requestContext, path, userSid);

                    var itIsRecordingServerOrCamera =
                        securityNamespaceId == SecurityNamespaceIdentifier.RecordingServer ||
                        securityNamespaceId == SecurityNamespaceIdentifier.Hardware;

                    // Root and XPCO entries are reported under the namespace id itself, and only
                    // when at least one allow bit is set.
                    if (path == "/" || path == @"XPCO")
                    {
                        if (ace.Allow != 0)
                        {
                            AddOrMergePermissions(securityNamespaceId, ace.Allow);
                        }
                    }
                    else if (((ace.Allow & readMask) != 0) || itIsRecordingServerOrCamera)
                    {
                        // extract the guid from the path
                        var objectId = TrimPath(requestContext, path);
                        // Skipping Guid.Empty drops paths TrimPath could not parse.
                        if (objectId != serverGroupId && objectId != Guid.Empty) // 'trimPath' can return an empty guid if it sees a secureobject path that hasnt got an object for it
                        {
                            // For recording server or hardware objects the read bit is added even
                            // when not allowed: Allow 0x0 with readMask 0x1 is reported as 0x1.
                            AddOrMergePermissions(objectId, ace.Allow | readMask);
                        }
                    }
                }
            }

            // Uppercased with the invariant culture so the id text does not depend on the server's
            // locale.
            return new EffectivePermissionsModel
            {
                id = securityNamespace.NamespaceInfo.NamespaceId.ToUpper(System.Globalization.CultureInfo.InvariantCulture),
                isAdministrator = false,
                objectPermissions = objectPermissions.ToArray()
            };
        }

        private static readonly object _securityModelLock = new object();

        /// <summary>
        /// Builds the caller's private view group mask by ORing the bit of each namespace action
        /// whose name matches an ACE's ActionId. ACEs with unknown action ids add nothing, so ACEs
        /// for actions with bits 0x2 and 0x8 give 0x0A.
        /// </summary>
        private ObjectPermissionsModel ConstructPrivateViewGroupMask(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace)
        {
            var privateViewGroup = ServerGroup.QueryPrivateViewGroup(requestContext, requestContext.AuthenticatedUserSid);

            var aces = requestContext.GetService<SecuredSecurityManager>().QueryPermissions(requestContext,
                securityNamespace.NamespaceInfo.NamespaceId, privateViewGroup.Id,
                requestContext.AuthenticatedUserSid);

            ulong mask = 0;

            foreach (var ace in aces)
            {
                var action =
                    securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.Name == ace.ActionId);
                if (action != null)
                {
                    mask |= action.PermissionBit;
                }
            }

            return new ObjectPermissionsModel
            {
                id = new Guid(privateViewGroup.Id),
                mask = mask,
            };
        }

        /// <summary>
        /// Turns an object id or security path into a guid. The part after trimming slashes is used
        /// when it is 36 characters or fewer; XPCO maps to the current server's id. Longer input
        /// uses the last 36 characters of the untrimmed string, so "/a/&lt;guid&gt;" yields that
        /// guid. Text that does not parse is logged, and Guid.Empty is returned.
        /// </summary>
        internal static Guid TrimPath(IGeminiRequestContext requestContext, string objectOrPath)
        {
            string possibleIdString;
            // Only leading and trailing slashes are removed; inner segments remain, which is why
            // longer strings are cut to their final 36 characters.
            var itIsNotAPath = objectOrPath.Trim('/');

            if (itIsNotAPath.Length > 36)
            {
                // remove everything but last guid.
                possibleIdString = objectOrPath.Substring(objectOrPath.Length - 36);
            }
            else if (itIsNotAPath == @"XPCO")
            {
                // special magic for XPCO always meaning the current server
                possibleIdString = ServerInformation.GetServerInformation(requestContext).Id;
            }
            else
            {
                possibleIdString = itIsNotAPath;
            }

            if (Guid.TryParse(possibleIdString, out var guid))
                return guid;

            GeminiTrace.Error(@"EffectivePermissionController: unable to pick out ObjectId from: " + objectOrPath);
            return Guid.Empty;
        }
    }
}
