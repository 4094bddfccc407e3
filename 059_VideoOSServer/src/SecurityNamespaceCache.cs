using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Server
{
    /// <summary>
    /// This class is used for caching the identifier, display name from XPM pr. connection. The class should not be used to provide the display name, but
    /// to cache them up to provide better performance
    /// </summary>
    internal static class SecurityNamespaceCache
    {
        /// <summary>
        /// This method is used to query all namespaces at XPM connection level.
        /// </summary>
        /// <param name="connection">The management server connection</param>
        public static void Initialize(ConnectionManager connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            SecurityProxy securityProxy = connection.GetClientProxy<SecurityProxy>();
            SecurityNamespaceInfo[] namespaces = securityProxy.QuerySecurityNamespaces(string.Empty);
            Dictionary<string, string> secDisplayNames = new Dictionary<string, string>();
            foreach (SecurityNamespaceInfo namespaceInfo in namespaces)
            {
                string displayName;

                // Video wall and matrix names come from the branding texts instead of the server's
                // display name; the id match ignores case.
                if (namespaceInfo.NamespaceId
                    .Equals(SecurityNamespaceIdentifier.SmartWall.ToString(),
                        StringComparison.OrdinalIgnoreCase))
                {
                    displayName = OemResources.Instance.VideoWall.ApplicationNameShort;
                }
                else if (namespaceInfo.NamespaceId.Equals(
                             SecurityNamespaceIdentifier.Matrix.ToString(),
                             StringComparison.OrdinalIgnoreCase))
                {
                    displayName = OemResources.Instance.Manager.MatrixApplicationName;
                }
                else
                {
                    displayName = namespaceInfo.DisplayName;
                }

                // Add throws on a duplicate key, so a repeated namespace id, or an id plus action
                // name that equals another key, aborts the whole initialize and keeps the previous
                // cache.
                secDisplayNames.Add(namespaceInfo.NamespaceId, displayName);
                foreach (ActionDefinition action in namespaceInfo.Actions)
                {
                    // Action keys are the namespace id with the action name appended and no
                    // separator, e.g. "Alarm" + "View" gives "AlarmView"; the lookup in
                    // GetActionNameByLegacySecurityAction must build keys the same way.
                    secDisplayNames.Add(namespaceInfo.NamespaceId + action.Name, action.DisplayName);
                }
            }

            // The cache is built in a local dictionary and swapped in with one assignment, so
            // readers see either the old set or the complete new one, never a partial fill.
            securityDisplayNames = new ConcurrentDictionary<string, string>(secDisplayNames);
        }

        /// <summary>
        /// Starts empty, so lookups before Initialize return null rather than throwing.
        /// </summary>
        private static ConcurrentDictionary<string, string> securityDisplayNames = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// This method return the Namespace name filter by LegacySecurityActionInformation
        /// </summary>
        /// <param name="actionInfo">LegacySecurityActionInformation</param>
        /// <returns>Return the namespace name represents the object,eg Matrix,Alarm,etc</returns>
        public static string GetSecurityNamespaceNameByLegacySecurityAction(
            LegacySecurityActionInformation actionInfo)
        {
            if (actionInfo == null)
            {
                throw new ArgumentNullException(nameof(actionInfo));
            }

            string nameSpaceId = actionInfo.NamespaceId.ToString();
            // A missing key yields null, which is returned to the caller as is.
            securityDisplayNames.TryGetValue(nameSpaceId, out string displayName);
            return displayName;
        }

        /// <summary>
        /// This method return the action name filter by LegacySecurityActionInformation
        /// </summary>
        /// <param name="actionInfo">LegacySecurityActionInformation</param>
        /// <returns>Return the action name which user called</returns>
        public static string GetActionNameByLegacySecurityAction(LegacySecurityActionInformation actionInfo)
        {
            if (actionInfo == null)
            {
                throw new ArgumentNullException(nameof(actionInfo));
            }

            // Keys are case sensitive here, unlike the namespace matching in Initialize.
            string nameSpaceIdPlusAction = actionInfo.NamespaceId.ToString() + actionInfo.SecurityAction;
            securityDisplayNames.TryGetValue(nameSpaceIdPlusAction, out string displayName);
            return displayName;
        }
    }
}
