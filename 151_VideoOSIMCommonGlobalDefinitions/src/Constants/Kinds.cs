namespace VideoOS.IM.Common.GlobalDefinitions.Constants
{
    /// <summary>
    /// Constants for Authorization, points to the Kind IDs for Endpoints
    /// </summary>
    public static class Kinds
    {
        ///<summary>Used with Header configuration in 2019R3 for dynamical types</summary>
        public const string DynamicDataTypes = "77FA1106-FA1D-4C52-A945-B6F87F89DEEC";
        ///<summary>Used to protect Incidents</summary>
        public const string Incidents = "743C1A10-C864-4F9F-8A56-57F31E42D1DB";
        ///<summary>Used to protect Incident call</summary>
        public const string IncidentCalls = "32979A29-2887-4FF5-B568-3876967F1730";
        ///<summary>Used to protect Incident cameras</summary>
        public const string IncidentCameras = "77F8F2A9-9DE8-4048-8D63-26BF44DCCED1";
        ///<summary>Used to protect Incident comments</summary>
        public const string IncidentComments = "567A4819-A38C-4E17-A982-45C780485C13";
        ///<summary>Used to protect Incident activity logs</summary>
        public const string IncidentActivityLogs = "FBFB0321-AB7E-416D-8B8D-A558D24166FB";
        ///<summary>Used to protect Draft Sequence</summary>
        public const string DraftSequence = "76DE2B27-DE9C-4F46-865A-E7445D47E70E";
        ///<summary>Used to protect Incident Reports</summary>
        public const string Reports = "14D0E992-E258-4582-8EE3-AE8E42966C66";
    }
}
