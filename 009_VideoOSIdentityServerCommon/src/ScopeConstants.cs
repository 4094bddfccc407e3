/*
 * Central scope name strings, plus fixed scope sets built from them for server services and a web
 * management client.
 */
namespace VideoOS.IdentityServer.Common
{
    public static class ScopeConstants
    {
        public const string ManagementScope = "management";
        public const string RecorderScope = "recorder";
        public const string ManagementServerScope = "managementserver";
        public const string DataCollectorScope = "datacollector";
        public const string IdpManagementScope = "idp_management";
        public const string IdpLogEventScope = "idp_log_event";
        public const string FailoverResponseServerScope = "failoverresponseserver";
        public const string MediaDbScope = "mediadb";
        public const string VPSScope = "vps";
        public const string IncidentManagerServerScope = "incidentmanagerserver";
        public const string FailoverServerScope = "failover";
        public const string ServerLogsScope = "serverlogs";

        // OIDC scopes
        public const string OpenIdScope = "openid";
        public const string ProfileScope = "profile";
        public const string OfflineAccessScope = "offline_access";

        /// <summary>
        /// Consts are compile-time values, so these initializers can use them whatever their
        /// declaration order. Readonly fixes only the array reference: elements stay writable, and
        /// all readers share the one instance.
        /// </summary>
        public static readonly string[] ServerServiceScopes = new[] { ScopeConstants.RecorderScope, ScopeConstants.IdpManagementScope, ScopeConstants.IdpLogEventScope, ScopeConstants.ManagementServerScope, ScopeConstants.FailoverServerScope, ScopeConstants.ServerLogsScope };
        /// <summary>
        /// Shares serverlogs with ServerServiceScopes, so one scope can belong to several sets.
        /// </summary>
        public static readonly string[] RecorderServiceScopes = new[] { ScopeConstants.ManagementScope, ScopeConstants.MediaDbScope, ScopeConstants.VPSScope, ScopeConstants.ServerLogsScope };
        /// <summary>
        /// managementserver also appears in ServerServiceScopes and the web client set.
        /// </summary>
        public static readonly string[] FailoverServiceScopes = new[] { ScopeConstants.ManagementServerScope, ScopeConstants.FailoverResponseServerScope };

        //client scopes
        public static readonly string[] WebManagementClientScopes = new[] { ScopeConstants.ManagementServerScope, ScopeConstants.OpenIdScope, ScopeConstants.ProfileScope, ScopeConstants.OfflineAccessScope };
    }
}
