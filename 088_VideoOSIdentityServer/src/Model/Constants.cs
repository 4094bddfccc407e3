/*
 * Collects shared constants: secret length, the Windows-auth client id, scope names, authorization
 * policy names and one API error message.
 */
namespace VideoOS.IdentityServer.Model
{
    public static class Constants
    {
        /// <summary>
        /// Length of a secret as a count, 64.
        /// </summary>
        public const int SecretLength = 64;
        public const string WinAuthClientId = "winauthclient";
        
        /// <summary>
        /// Each constant is the exact scope string a token request uses, for example
        /// "write:client".
        /// </summary>
        public static class Scopes
        {
            public const string ClientRegistrationScope = "write:client";
            public const string IdpManagementScope = "idp_management";
            public const string IdpLogEventScope = "idp_log_event";
            public const string ManagementScope = "management";
            public const string RecorderScope = "recorder";
            public const string DataCollectorScope = "datacollector";
            public const string ManagementServerScope = "managementserver";
            public const string FailoverResponseServerScope = "failoverresponseserver";
            public const string MediaDbScope = "mediadb";
            public const string VPSScope = "vps";
            public const string IncidentManagerServerScope = "incidentmanagerserver";
        }

        /// <summary>
        /// Names of authorization policies; the strings are the keys under which the policies are
        /// registered and requested.
        /// </summary>
        public const string IdpManagementPolicyName = "IdpManagementPolicy";
        public const string IdpAuditEventPolicyName = "IdpAuditEventPolicy";

        public static class ApiMessages
        {
            /// <summary>
            /// Error text for a rejected update of password fields on a user bound to an external
            /// provider.
            /// </summary>
            public const string UpdateOfPasswordFieldsNotAllowed = "Not allowed to modify password fields for a user with external provider";
        }
    }
}
