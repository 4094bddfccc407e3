/*
 * Holds the string keys of the tabs as constants, so callers compare and look up tabs against one
 * shared spelling.
 */
namespace VideoOS.Administration.AddIn
{
    internal static class TabNames
    {
        public const string Info = "Info";
        /// <summary>
        /// The value is UsersGroups with an s, unlike the field name UserGroups; any stored or
        /// compared key must use the value.
        /// </summary>
        public const string UserGroups = "UsersGroups";
        public const string ExternalIDP = "ExternalIDP";
        public const string OverallSecurity = "OverallSecurity";
        public const string Device = "Device";
        public const string Client = "Client";
        public const string VideoWall = "VideoWall";
        public const string Ptz = "Ptz";
        public const string Speak = "Speak";
        public const string Edge = "Edge";
        public const string UserDefinedEvents = "UserDefinedEvents";
        public const string EnterpriseServers = "EnterpriseServers";
        public const string ViewGroups = "ViewGroups";
        public const string Matrix = "Matrix";
        public const string DRARIVELAlarm = "DRARIVELAlarm";
        public const string DRARIVELAccessControl = "DRARIVELAccessControl";
        public const string MIPLPR = "MIPLPR";
        public const string DRARIVELIncidentManager = "DRARIVELIncidentManager";
        public const string DRARIVELHealthcare = "DRARIVELHealthcare";
    }
}
