using System;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Access to the permissions of the logged-on user.
    /// </summary>
    public static class SecurityAccess
    {
        /// <summary>
        /// Id of the built-in Administrators role.
        /// </summary>
        public static readonly Guid AdministratorRoleId = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        /// <summary>
        /// Set when permissions were changed locally and must be written back to the server.
        /// </summary>
        public static bool Dirty { get; set; }

        /// <summary>
        /// The administration rights of the user in the Management Client; the host sets its own.
        /// </summary>
        public static DifferentiatedAdministrationRights DifferentiatedAdministrationRights { get; set; } = new DifferentiatedAdministrationRights();

        /// <summary>
        /// Checks that the logged-on user may perform the action on the item: it returns when allowed and throws
        /// <see cref="NotAuthorizedDRARIVELException"/> when not. The permissions are the site's security service's;
        /// no security service of a site is connected here, so no action is allowed.
        /// </summary>
        public static void CheckPermission(Item item, string actionId)
        {
            throw new NotAuthorizedDRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Action {0} on {1} is not allowed: no security service of the site is connected", actionId, item?.Name));
        }

        /// <summary>
        /// Checks a plug-in's security action on a server in the same way: the plug-in's permissions are the
        /// site's security service's.
        /// </summary>
        public static void CheckPermission(Guid securityNamespace, string actionId, ServerId serverId)
        {
            throw new NotAuthorizedDRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Action {0} of {1} on {2} is not allowed: no security service of the site is connected", actionId, securityNamespace, serverId?.Id));
        }

        /// <summary>
        /// Checks a plug-in's security action on a server: the plug-in's id is its security namespace.
        /// </summary>
        public static void CheckPermission(PluginDefinition pluginDefinition, string actionId, ServerId serverId)
        {
            CheckPermission(pluginDefinition.Id, actionId, serverId);
        }

        /// <summary>
        /// Checks the action on the item for an identity (a SID) and the groups it is a member of, in the
        /// same way: the identity's permissions are the site's security service's.
        /// </summary>
        public static void CheckPermission(Item item, string actionId, string identity, System.Collections.Generic.IEnumerable<string> memberOf)
        {
            CheckPermission(item, actionId);
        }

        /// <summary>
        /// Checks a plug-in's security action for an identity (a SID) and the groups it is a member of, in the
        /// same way.
        /// </summary>
        public static void CheckPermission(Guid securityNamespace, string actionId, string identity, System.Collections.Generic.IEnumerable<string> memberOf)
        {
            CheckPermission(securityNamespace, actionId, (ServerId)null);
        }

        /// <summary>
        /// Checks an action on an item of a given server in the same way.
        /// </summary>
        public static void CheckPermission(Item item, string actionId, ServerId serverId)
        {
            CheckPermission(item, actionId);
        }

        /// <summary>
        /// True when the server lets the kind of client log on; no security service of a site is connected,
        /// so no client kind is allowed.
        /// </summary>
        public static bool IsClientAllowed(ServerId serverId, string clientType)
        {
            return false;
        }

        /// <summary>
        /// True when the identity is a member of the role on the server; no security service of a site is
        /// connected, so no membership is confirmed.
        /// </summary>
        public static bool IsMember(ServerId serverId, string identity, string roleId)
        {
            return false;
        }

        /// <summary>
        /// True when the logged-on user may perform the security action of the namespace on the server as a
        /// whole; no security service of a site is connected, so no action is allowed.
        /// </summary>
        public static bool HasOverallPermission(ServerId serverId, string securityNamespace, string actionId)
        {
            return false;
        }

        /// <summary>
        /// Forgets the permissions of the user who logs off, with changes not written back.
        /// </summary>
        public static void Logoff()
        {
            Dirty = false;
            lock (PermittedActions)
                PermittedActions.Clear();
        }

        /// <summary>
        /// Makes the next checks read the permissions again, after the site's configuration changed (a
        /// server may have been added); no permissions are cached here, so there is nothing to forget.
        /// </summary>
        public static void Flush()
        {
        }

        /// <summary>
        /// The items on which the identity (a SID) and the groups it is a member of may perform the action,
        /// each checked as <see cref="CheckPermission(Item, string, string, System.Collections.Generic.IEnumerable{string})"/> does.
        /// </summary>
        public static System.Collections.Generic.List<Item> BuildPermissionList(System.Collections.Generic.IEnumerable<Item> items, string actionId, string identity, System.Collections.Generic.IEnumerable<string> memberOf)
        {
            var allowed = new System.Collections.Generic.List<Item>();
            foreach (Item item in items)
            {
                try
                {
                    CheckPermission(item, actionId, identity, memberOf);
                    allowed.Add(item);
                }
                catch (NotAuthorizedDRARIVELException)
                {
                }
            }
            return allowed;
        }

        public static void CheckPermission(Item item, PermissionType permissionType)
        {
            CheckPermission(item, permissionType.ToString());
        }

        /// <summary>
        /// The actions granted to roles here (SetPermittedAction), by role and object: a plug-in, an item kind
        /// under its parent item, or an item. No security service of a site is connected here, so these are
        /// the only granted actions; they stay until Logoff.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>> PermittedActions =
            new System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The actions of a plug-in's security namespace that the role (its id) is granted.</summary>
        public static System.Collections.Generic.List<string> GetPermittedActionList(string roleId, PluginDefinition pluginDefinition)
        {
            return GetPermittedActions(roleId, pluginDefinition.Id.ToString());
        }

        /// <summary>The actions on the items of a kind under the parent item (null: at the top) that the role is granted.</summary>
        public static System.Collections.Generic.List<string> GetPermittedActionList(string roleId, ItemNode itemNode, Item parent)
        {
            return GetPermittedActions(roleId, itemNode.ItemKind + "/" + parent?.FQID?.ObjectId);
        }

        /// <summary>The actions on the item that the role is granted.</summary>
        public static System.Collections.Generic.List<string> GetPermittedActionList(string roleId, Item item)
        {
            return GetPermittedActions(roleId, item.FQID.ObjectId.ToString());
        }

        /// <summary>
        /// The actions of a plug-in that the role is granted through its overall security; those are the site's
        /// security service's, and none is connected here: none.
        /// </summary>
        public static System.Collections.Generic.List<string> GetOverallPermittedActionList(string roleId, PluginDefinition pluginDefinition)
        {
            return new System.Collections.Generic.List<string>();
        }

        /// <summary>The actions on a kind of items that the role is granted through its overall security: none, as above.</summary>
        public static System.Collections.Generic.List<string> GetOverallPermittedActionList(string roleId, ItemNode itemNode)
        {
            return new System.Collections.Generic.List<string>();
        }

        /// <summary>Grants (value true) or takes back the action of a plug-in's security namespace for the role.</summary>
        public static void SetPermittedAction(string roleId, PluginDefinition pluginDefinition, string actionId, bool value)
        {
            SetPermittedAction(roleId, pluginDefinition.Id.ToString(), actionId, value);
        }

        /// <summary>Grants or takes back the action on the item for the role.</summary>
        public static void SetPermittedAction(string roleId, Item item, string actionId, bool value)
        {
            SetPermittedAction(roleId, item.FQID.ObjectId.ToString(), actionId, value);
        }

        /// <summary>Grants or takes back the action on the items of a kind under the parent item for the role.</summary>
        public static void SetPermittedAction(string roleId, ItemNode itemNode, Item parent, string actionId, bool value)
        {
            SetPermittedAction(roleId, itemNode.ItemKind + "/" + parent?.FQID?.ObjectId, actionId, value);
        }

        private static System.Collections.Generic.List<string> GetPermittedActions(string roleId, string objectKey)
        {
            lock (PermittedActions)
            {
                System.Collections.Generic.HashSet<string> actions;
                return PermittedActions.TryGetValue(roleId + "|" + objectKey, out actions)
                    ? new System.Collections.Generic.List<string>(actions)
                    : new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>A change is kept here and marks the permissions Dirty (to be written back).</summary>
        private static void SetPermittedAction(string roleId, string objectKey, string actionId, bool value)
        {
            lock (PermittedActions)
            {
                System.Collections.Generic.HashSet<string> actions;
                if (!PermittedActions.TryGetValue(roleId + "|" + objectKey, out actions))
                    PermittedActions[roleId + "|" + objectKey] = actions = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (value)
                    actions.Add(actionId);
                else
                    actions.Remove(actionId);
            }
            Dirty = true;
        }
    }
}
