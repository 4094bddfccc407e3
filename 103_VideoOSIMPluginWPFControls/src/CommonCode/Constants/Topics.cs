/*
 * String keys for incident type, status, category and data, each value carrying the "IM_" prefix.
 */
namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Constants
{
    internal static class Topics
    {
        internal const string IncidentType = "IM_IncidentType";
        internal const string IncidentStatus = "IM_IncidentStatus";
        internal const string IncidentCategory = "IM_IncidentCategory";
        internal const string IncidentData = "IM_IncidentData";
    }
}
