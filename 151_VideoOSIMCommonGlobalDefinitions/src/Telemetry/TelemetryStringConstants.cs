/*
 * Supplies fixed English event names for telemetry about incident project actions, such as
 * creating, opening, exporting and deleting incidents and adding cameras, comments and calls.
 */
namespace VideoOS.IM.Common.GlobalDefinitions.Telemetry
{
    public static class TelemetryStringConstants
    {
        /// <summary>
        /// These are static fields rather than const, so their values are read at run time instead
        /// of being copied into callers at compile time; any code can also assign them, and every
        /// later reader then sees the new text.
        /// </summary>
        public static string CreateEmptyIncidentProject = "Create empty incident project";
        public static string StartIncidentProject = "Start incident project";
        public static string AddCameraToDraftSequence = "Add camera to incident project draft sequence list";
        public static string AddCameraToExistingIncident = "Add camera to existing incident project";
        public static string StartNewIncident = "Add to new incident project";
        public static string ViewDraftSequence = "View incident project draft sequence list";
        public static string OpensIncidentsTab = "Opens Incidents Tab";
        public static string CreateIncidentReport = "Create Incident Report";
        public static string SendIncidentToExport = "Send Incident For Export";
        public static string DeleteIncident = "Delete Incident";
        public static string OpenSelectedIncident = "Open selected Incident";
        public static string IncidentCategoriesTab = "Select Incident categories tab";
        public static string AddIncidentComment = "Add Incident comment";
        public static string IncidentSequencesListTab = "Select Incident sequences list tab";
        public static string AddIncidentCall = "Add Incident call";
        public static string IncidentActivityLogsTab = "Select Incident activity logs tab";
    }
}
