/*
 * Holds administrative permission names as compile-time string constants, and each value is
 * spelled exactly like its own field name.
 */
namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Contains the names of administrative permissions.
    /// </summary>
    internal static class VmoPermissionNames
    {
        /// <summary>
        /// Callers that use these fields get compiler checks on the names, but the string values
        /// themselves are plain text that nothing checks.
        /// </summary>
        public const string Connect = "Connect";
        public const string Read = "Read";
        public const string Edit = "Edit";
        public const string Delete = "Delete";
        public const string Trigger = "Trigger";
        public const string Operate = "Operate";
        public const string AdministrateSecurity = "AdministrateSecurity";
        public const string StatusApi = "StatusApi";
        public const string AdministrateFederatedSiteHierarchy = "AdministrateFederatedSiteHierarchy";
        public const string BackupConfiguration = "BackupConfiguration";
        public const string Playback = "Playback";
    }
}
