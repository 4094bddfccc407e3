using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Platform.Proxy.SecurityApi
{
    /// <summary>
    /// Client used for access to external.securityNamespaces RestAPI 
    /// Cached securityNamespaces are NOT refreshed during the life of the client instance. Close and recreate to get the latest values from the Recording Server.
    /// </summary>
    /// <example>
    /// Note, this example does NOT implement proper error handling. 
    /// <code language="cs">
    /// <![CDATA[
    /// public void MyAction(string eventSource, DateTime eventTime)
    /// {
    ///     SecurityApiClient _MySecurityApiClient;
    ///     try
    ///     {    
    ///         _MySecurityApiClient = new SecurityApiClient();
    ///         _MySecurityApiClient.Initialize(EnvironmentManager.Instance.MasterSite.LoginSettings, false);
    ///         bool hasPermission = _MySecurityApiClient.HasPermission(_someSecurityNamespaceId, _anObjectId, "Export");
    ///         _MySecurityApiClient.Close();
    ///     }
    ///     catch (System.Exception x)
    ///     {
    ///         EnvironmentManager.Instance.Log(true, "MyAction", "Permission check failed " + x.Message);
    ///     }
    /// }
    /// ]]> 
    /// </code>
    /// </example>
    public class SecurityApiClient : RestApiBase, ISecurityApiClient
    {
        #region Private

        private const string JsonField_securityActions = "securityActions";
        //SecurityAction
        private const string JsonField_id = "id";
        private const string JsonField_name = "name";
        private const string JsonField_resourceType = "resourceType";
        private const string JsonField_structure = "structure";
        private const string JsonField_userDefined = "userDefined";
        private const string JsonField_mask = "mask";
        private const string JsonField_isAdministrator = "isAdministrator";
        private const string JsonField_visible = "visible";
        private const string JsonField_securityMask = "securityMask";
        private const string JsonField_objectPermissions = "objectPermissions";

        /// <summary>
        /// Null means permissions are fetched for the signed-in user; only the three-argument
        /// Initialize sets it.
        /// </summary>
        private string? _userOrRoleId = null;

        /// <summary>
        /// Both caches are keyed by namespace id and filled only on first use. Entries are never
        /// refreshed, only removed by FlushCache.
        /// </summary>
        ConcurrentDictionary<Guid, SecurityNamespaceModel> _securityNamespaces = new ConcurrentDictionary<Guid, SecurityNamespaceModel>();
        ConcurrentDictionary<Guid, EffectivePermissionsModel> _effectivePermissions = new ConcurrentDictionary<Guid, EffectivePermissionsModel>();

        #endregion // Private

        /// <summary>
        /// Produce un-initialized client. Call Initialize before use of created interface.
        /// </summary>
        public SecurityApiClient()
        {
        }

        /// <summary>
        /// Initialize client with login settings,  no server will be notified about the connection.
        /// </summary>
        /// <param name="loginSettings">Each system where this login settings is used will be connected.</param>
        /// <param name="debug">true to use fiddler trace</param>
        /// <exception cref="CommunicationDRARIVELException">If login settings does not point to a server running version 24.2 or newer.</exception>
        public void Initialize(LoginSettings loginSettings, bool debug)
        {
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));

            // The major and minor parts are compared numerically. For example, "24.2" and "25.1"
            // pass and "24.1" fails. Only a passing server reaches base.Initialize.
            if (!IsVersionBelow(loginSettings.ServerProductInfo.ProductVersion, 24, 2))
            {
                base.Initialize(loginSettings, debug);
                return;
            }

            throw new CommunicationDRARIVELException("Server does not support /securityNamespaces RestAPI");
        }

        /// <summary>
        /// Initialize client with login settings,  no server will be notified about the connection.
        /// </summary>
        /// <param name="loginSettings">Each system where this login settings is used will be connected.</param>
        /// <param name="debug">true to use fiddler trace</param>
        /// <param name="userOrRoleId">sid of user or role to get effective permission for.</param>
        /// <exception cref="ArgumentNullException">Thrown if userOrRoleId is null or empty.</exception>
        /// <exception cref="CommunicationDRARIVELException">Thrown if the server does not support the RestAPI effectivePermissions with userOrRoleId parameter.</exception>
        public void Initialize(LoginSettings loginSettings, bool debug, string userOrRoleId)
        {
            // An empty id is rejected as well as null, since an empty userSid query would not name
            // a subject.
            if (string.IsNullOrEmpty(userOrRoleId))
                throw new ArgumentNullException(nameof(userOrRoleId));
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));
            // This is stored before the version check, so it stays set even when the check below
            // throws.
            _userOrRoleId = userOrRoleId;

            // Same numeric comparison as in the other Initialize, with a higher bar: "25.3" passes
            // and "25.2" fails.
            if (!IsVersionBelow(loginSettings.ServerProductInfo.ProductVersion, 25, 3))
            {
                base.Initialize(loginSettings, debug);
                return;
            }

            throw new CommunicationDRARIVELException("Server does not support effectivePermisssions with userOrRoleId parameter");
        }

        /// <summary>
        /// Remove all cached RestAPI responses.
        /// </summary>
        /// <remarks>The client cannot be used after this call.</remarks>
        public void Close()
        {   
            // The cache is cleared before disposing. The client must not be used afterwards.
            FlushCache();
            Dispose();
        }

        /// <summary>
        /// Check that subject (user or role) has <paramref name="permissionName"/> on the object <paramref name="objectId"/> in <paramref name="securityNamespaceId"/>.
        /// </summary>
        /// <param name="securityNamespaceId">ID of security namespace that objectId is within</param>
        /// <param name="objectId">ID of the object to check permission on</param>
        /// <param name="permissionName">Permission name to check, e.g. "Export"'</param>
        /// <returns>true if permission is given or system object is administrator (built-in admin or assigned to Administrator role); false on any error</returns>
        public bool HasPermission(Guid securityNamespaceId, Guid objectId, string permissionName)
        {

            try
            {
                EnsureSecurityNamespaceLoaded(securityNamespaceId);
                EnsurePermissionLoaded(securityNamespaceId);
                
                // The indexers throw KeyNotFoundException when a load got a null response and
                // cached nothing. The catch below turns that into false.
                var securityNamespace = _securityNamespaces[securityNamespaceId];
                var effectivePermission = _effectivePermissions[securityNamespaceId];

                ulong maskToCheck = securityNamespace.LookupPermissionMask(permissionName);
                // The name is checked before the administrator flag. An unknown permission name
                // therefore yields false even for an administrator, because the throw is caught
                // below.
                if (maskToCheck == 0)
                    throw new DRARIVELException("Unknown permissionName: " + permissionName);

                // Administrators are granted every known permission without looking at per-object
                // masks.
                if (effectivePermission.isAdministrator)
                    return true;

                var objectPermission = effectivePermission.LookupObject(objectId);
                // An object absent from the effective permissions has no permissions at all.
                if (objectPermission == null)
                    return false;

                // Any shared bit grants the permission. For example, an object mask of 0b0110
                // against a permission mask of 0b0100 gives true, and against 0b1000 gives false.
                return (objectPermission.mask & maskToCheck) != 0;
            }
            catch (Exception)
            {
                // Every failure returns false, including network errors, malformed JSON and an
                // unknown permission name. Callers cannot tell "denied" from "failed".
                return false;
            }
        }

        /// <summary>
        /// Check that subject (user or role) has <paramref name="permissionName"/> on the object <paramref name="objectId"/> in <paramref name="securityNamespaceId"/>.
        /// </summary>
        /// <param name="securityNamespaceId">ID of security namespace that objectId is within</param>
        /// <param name="objectId">ID of the object to check permission on</param>
        /// <param name="permissionName">Permission name to check, e.g. "Export"'</param>
        /// <param name="cancellationToken">CancellationToken to stop it.</param>
        /// <returns>true if permission is given or system object is Built-In Administrator or assigned to Administrator role; false on any error</returns>
        public async Task<bool> HasPermissionAsync(Guid securityNamespaceId, Guid objectId, string permissionName, CancellationToken cancellationToken)
        {
            {
                try
                {
                    // Both the namespace and the permissions must be cached before the lookups
                    // below, which read the caches directly.
                    await EnsureSecurityNamespaceLoadedAsync(securityNamespaceId, cancellationToken).ConfigureAwait(false);
                    await EnsurePermissionLoadedAsync(securityNamespaceId, cancellationToken).ConfigureAwait(false);

                    var securityNamespace = _securityNamespaces[securityNamespaceId];
                    var effectivePermission = _effectivePermissions[securityNamespaceId];

                    ulong maskToCheck = securityNamespace.LookupPermissionMask(permissionName);
                    // Same order as the synchronous overload: an unknown name is rejected before
                    // the administrator shortcut.
                    if (maskToCheck == 0)
                        throw new DRARIVELException("Unknown permissionName: " + permissionName);

                    if (effectivePermission.isAdministrator)
                        return true;

                    var objectPermission = effectivePermission.LookupObject(objectId);
                    if (objectPermission == null)
                        return false;

                    return (objectPermission.mask & maskToCheck) != 0;
                }
                catch (Exception)
                {
                    // Cancellation of the token ends up here too and returns false instead of
                    // raising OperationCanceledException.
                    return false;
                }
            }
        }

        /// <summary>
        /// Validate that subject (user or role) has <paramref name="permissionName"/> on the object <paramref name="securityNamespaceId"/>.
        /// </summary>
        /// <param name="securityNamespaceId">ID of security namespace</param>
        /// <param name="permissionName">Permission name to check, e.g. "Export"'</param>
        /// <returns>true if permission is given; false on any error</returns>
        public bool HasPermission(Guid securityNamespaceId, string permissionName)
        {
            // A namespace-wide permission is looked up as the object whose id equals the namespace
            // id.
            return HasPermission(securityNamespaceId, securityNamespaceId, permissionName);
        }

        /// <summary>
        /// Pre-load security namespace and effective permissions in cache.
        /// </summary>
        /// <param name="securityNamespaceIds">List of with security namespaces</param>
        public void PreloadCache(IEnumerable<Guid> securityNamespaceIds)
        {
            // Nothing is caught here, so the first failure stops the loop and propagates.
            // Namespaces loaded before it stay cached. A null response caches nothing and raises
            // no error.
            foreach (var securityNamespaceId in securityNamespaceIds)
            {
                EnsureSecurityNamespaceLoaded(securityNamespaceId);
                EnsurePermissionLoaded(securityNamespaceId);
            }
        }

        /// <summary>
        /// Pre-load security namespace and effective permissions in cache.
        /// </summary>
        /// <param name="securityNamespaceIds">List of with security namespaces</param>
        /// <param name="cancellationToken">CancellationToken to stop it.</param>
        /// <returns>Task based</returns>
        /// <exception cref="Exception">If the method fails.</exception>
        public async Task PreloadCacheAsync(IEnumerable<Guid> securityNamespaceIds, CancellationToken cancellationToken)
        {
            // Unlike HasPermissionAsync, cancellation and errors propagate to the caller.
            foreach (var securityNamespaceId in securityNamespaceIds)
            {
                await EnsureSecurityNamespaceLoadedAsync(securityNamespaceId, cancellationToken).ConfigureAwait(false);
                await EnsurePermissionLoadedAsync(securityNamespaceId, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Load available objectId's for a given security namespace. E.g. List of Cameras, List of Views that the <see cref="_userOrRoleId"/> has has permission on in this namespace. If null, logged on user sid is used.
        /// </summary>
        /// <param name="securityNamespaceId">The security namespace to requests the available objects from.</param>
        /// <returns>ObjectEffectivePermission or empty array if nothing.</returns>
        /// <exception cref="DRARIVELException">No effective permissions found for security namespace.</exception>
        public ObjectPermissionsModel[] GetAvailableObjects(Guid securityNamespaceId)
        {
            // Both loads may throw here. Unlike HasPermission, this method does not swallow
            // errors.
            EnsureSecurityNamespaceLoaded(securityNamespaceId);
            EnsurePermissionLoaded(securityNamespaceId);

            EffectivePermissionsModel? effectivePermissions;
            // This fails when the permission request returned a null response, since nothing was
            // cached for this id.
            if (_effectivePermissions.TryGetValue(securityNamespaceId, out effectivePermissions))
                return effectivePermissions.objectPermissions;

            throw new DRARIVELException("No effective permissions found for security namespace: " + securityNamespaceId.ToString());
        }

        /// <summary>
        /// Remove cached RestAPI responses.
        /// </summary>
        /// <remarks>Also used internally in close call</remarks>
        public void FlushCache()
        {
            _securityNamespaces.Clear();
            _effectivePermissions.Clear();
        }

        /// <summary>
        /// Flush the cache for a single security namespace.
        /// </summary>
        /// <param name="securityNamespaceId">The security namespace to flush the cache for.</param>
        public void FlushCache(Guid securityNamespaceId)
        {
            SecurityNamespaceModel? tmpResponse;
            // A missing key is ignored, so flushing an id that was never loaded does nothing.
            _securityNamespaces.TryRemove(securityNamespaceId, out tmpResponse);

            EffectivePermissionsModel? tmpPermissionResponse;
            _effectivePermissions.TryRemove(securityNamespaceId, out tmpPermissionResponse);
        }

        #region Private Methods

        private void EnsureSecurityNamespaceLoaded(Guid securityNamespaceId)
        {
            // The check and the later TryAdd are separate steps. Two concurrent callers may both
            // fetch; the first TryAdd wins and the other result is dropped.
            if (_securityNamespaces.ContainsKey(securityNamespaceId))
                return;

            string path = string.Format(CultureInfo.InvariantCulture, "securityNamespaces/{0}", securityNamespaceId);
            var getResponse = GetRequestWithRetry(path);
            // A null response caches nothing, so the next call fetches again.
            if (getResponse != null)
            {
                JsonObject jsonObject = new JsonObject(getResponse);
                var securityNamespaceData = JsonToSecurityNamespaceDataModel(jsonObject.GetChild("data"));
                // TryAdd keeps any entry another thread added first.
                _securityNamespaces.TryAdd(securityNamespaceId, securityNamespaceData);
            }
        }

        private async Task EnsureSecurityNamespaceLoadedAsync(Guid securityNamespaceId, CancellationToken cancellationToken)
        {
            if (_securityNamespaces.ContainsKey(securityNamespaceId))
                return;

            string path = string.Format(CultureInfo.InvariantCulture, "securityNamespaces/{0}", securityNamespaceId);
            var getResponse = await GetRequestWithRetryAsync(path, cancellationToken).ConfigureAwait(false);
            if (getResponse != null)
            {
                JsonObject jsonObject = new JsonObject(getResponse);
                var securityNamespaceData = JsonToSecurityNamespaceDataModel(jsonObject.GetChild("data"));
                _securityNamespaces.TryAdd(securityNamespaceId, securityNamespaceData);
            }
        }

        private void EnsurePermissionLoaded(Guid securityNamespaceId)
        {
            if (_effectivePermissions.ContainsKey(securityNamespaceId))
                return;

            // Without a user or role id, the server evaluates the signed-in user. The id is
            // escaped so characters such as '&' or '=' cannot break the query string.
            string extension = _userOrRoleId != null ? "?userSid=" + Uri.EscapeDataString(_userOrRoleId) : string.Empty;
            string path = string.Format(CultureInfo.InvariantCulture, "effectivePermissions/{0}{1}", securityNamespaceId, extension);
            var getResponse = GetRequestWithRetry(path);
            if (getResponse != null)
            {
                JsonObject jsonObject = new JsonObject(getResponse);
                // A parse failure throws before TryAdd, so a malformed response is never cached.
                var effectivePermissions = JsonToEffectivePermissionModel(jsonObject.GetChild("data"));
                _effectivePermissions.TryAdd(securityNamespaceId, effectivePermissions);
            }
        }

        private async Task EnsurePermissionLoadedAsync(Guid securityNamespaceId, CancellationToken cancellationToken)
        {
            if (_effectivePermissions.ContainsKey(securityNamespaceId))
                return;

            string extension = _userOrRoleId != null ? "?userSid=" + Uri.EscapeDataString(_userOrRoleId) : string.Empty;
            string path = string.Format(CultureInfo.InvariantCulture, "effectivePermissions/{0}{1}", securityNamespaceId, extension);
            var getResponse = await GetRequestWithRetryAsync(path, cancellationToken).ConfigureAwait(false);
            if (getResponse != null)
            {
                JsonObject jsonObject = new JsonObject(getResponse);
                var effectivePermissions = JsonToEffectivePermissionModel(jsonObject.GetChild("data"));
                _effectivePermissions.TryAdd(securityNamespaceId, effectivePermissions);
            }
        }


        #endregion // Private Methods

        #region JSON -> data

        /// <summary>
        /// Any missing required field makes this throw, and the caller then caches nothing for the
        /// namespace.
        /// </summary>
        private SecurityNamespaceModel JsonToSecurityNamespaceDataModel(JsonObject jsonObject)
        {
            JsonObject securityActionsArray = jsonObject.GetChild(JsonField_securityActions);
            List<SecurityAction> securityActions = new List<SecurityAction>();
            foreach (var securityActionJson in securityActionsArray.GetChildren())
            {
                securityActions.Add(new SecurityAction
                {
                    displayName = securityActionJson.GetString("displayName"),
                    name = securityActionJson.GetString(JsonField_name),
                    visible = securityActionJson.GetBool(JsonField_visible).Value,
                    securityMask = securityActionJson.GetUlong(JsonField_securityMask)
                });
            }

            return new SecurityNamespaceModel
            {
                name = jsonObject.GetString(JsonField_name),
                displayName = jsonObject.GetString("displayName"),
                id = jsonObject.GetString(JsonField_id),
                resourceType = jsonObject.GetString(JsonField_resourceType),
                structure = jsonObject.GetInteger(JsonField_structure).Value,
                userDefined = jsonObject.GetBool(JsonField_userDefined).Value,
                securityActions = securityActions.ToArray()
            };
        }

        private EffectivePermissionsModel JsonToEffectivePermissionModel(JsonObject jsonObject)
        {
            var objectPermissionsArray = jsonObject.GetChild(JsonField_objectPermissions);
            List<ObjectPermissionsModel> objectPermissions = new List<ObjectPermissionsModel>();
            foreach (var objectPermissionJson in objectPermissionsArray.GetChildren())
            {
                objectPermissions.Add(new ObjectPermissionsModel
                {
                    id = new Guid(objectPermissionJson.GetString(JsonField_id)),
                    mask = objectPermissionJson.GetUlong(JsonField_mask)
                });
            }

            return new EffectivePermissionsModel
            {
                id = jsonObject.GetString(JsonField_id),
                isAdministrator = jsonObject.GetBool(JsonField_isAdministrator).Value,
                objectPermissions = objectPermissions.ToArray()
            };
        }

        #endregion // JSON -> data
    }

    #region Data

    /// <summary>
    /// SecurityAction definition for use in <see cref="SecurityNamespaceModel"/>
    /// </summary>
    public class SecurityAction
    {
        /// <summary>
        /// Unique name of the security action.
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Localized display name of the action.
        /// </summary>
        public string displayName { get; set; }

        /// <summary>
        /// Indicates if the permission bit should be visible in the Management Client.
        /// </summary>
        public bool visible { get; set; }

        /// <summary>
        /// Resulting unsigned 64-bit security mask.
        /// </summary>
        public ulong securityMask { get; set; }
    }

    /// <summary>
    /// Permissions that a specific role has for a specific security_namespace,  [/EffectivePermissions/{securityNamespaceId}[?userSid={sid}]
    /// </summary>
    public class EffectivePermissionsModel
    {
        /// <summary>
        /// The unique identity name (SID) of a user or a group.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Indicates if a user/group has built-in administration permissions to a reference to a specific security namespace
        /// </summary>
        public bool isAdministrator { get; set; }
        /// <summary>
        /// List of unique identities and associated list of accumulated security actions for these unique identities.
        /// </summary>
        public ObjectPermissionsModel[] objectPermissions { get; set; }

        /// <summary>
        /// Find the effective permission for an object id
        /// </summary>
        /// <param name="objectId">The object id to lookup</param>
        /// <returns>null if not known</returns>
        internal ObjectPermissionsModel? LookupObject(Guid objectId)
        {
            // This is a linear scan. With duplicate ids the first entry wins, and it returns null
            // when there is no match.
            return objectPermissions.FirstOrDefault(op => op.id == objectId);
        }
    }

    /// <summary>
    /// Permission on spcific objects
    /// </summary>
    public class ObjectPermissionsModel
    {
        /// <summary>
        /// Unique identity of an object
        /// </summary>
        public Guid id { get; set; }
        /// <summary>
        /// Security actions that represent a user's or group's accumulated permissions for a given security namespace.
        /// </summary>
        public ulong mask { get; set; }
    }

    #endregion
}
