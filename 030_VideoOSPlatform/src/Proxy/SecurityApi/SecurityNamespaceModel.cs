namespace VideoOS.Platform.Proxy.SecurityApi
{
    /// <summary>
    /// A security namespace as the securityNamespaces REST API returns it.
    /// </summary>
    public class SecurityNamespaceModel
    {
        /// <summary>
        /// Name
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Display Name
        /// </summary>
        public string displayName { get; set; }
        /// <summary>
        /// Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// ResourceType
        /// </summary>
        public string resourceType { get; set; }
        /// <summary>
        /// Is it user defined definition
        /// </summary>
        public bool userDefined { get; set; }
        /// <summary>
        /// Definitions structure mask
        /// </summary>
        public int structure { get; set; }
        /// <summary>
        /// Static actions
        /// </summary>
        public SecurityAction[] securityActions { get; set; }

        /// <summary>
        /// Finds the security mask of the action named <paramref name="permissionName"/>.
        /// </summary>
        /// <param name="permissionName">Unique name of the security action, e.g. "Export"</param>
        /// <returns>The action's mask, or 0 when the namespace has no action with that name</returns>
        internal ulong LookupPermissionMask(string permissionName)
        {
            if (securityActions == null || permissionName == null)
                return 0;
            foreach (var action in securityActions)
            {
                if (action != null && string.Equals(action.name, permissionName, System.StringComparison.Ordinal))
                    return action.securityMask;
            }
            return 0;
        }
    }
}
