/*
 * Holds constant strings for telemetry: labels such as window number, workroom type, camera count
 * and action name, search kinds such as a new search or an added search, and a nested class of
 * action names.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Telemetry
{
    internal static class TelemetryStringConstants
    {
        public const string WindowNumber = "Window Number";
        public const string WorkroomType = "Workroom Type";
        public const string NewSearch = "New search";
        public const string AddToSearch = "Add to existing search";
        public const string SearchScopeChanged = "Search scope changed";
        public const string CameraCount = "Camera count";
        public const string ScopeDurationType = "Scope duration type";
        public const string SearchAction = "Search Action";
        public const string ActionName = "Action name";
        public const string IsThirdPartyAction = "Is 3rd party action";
        public const string SelectedSearchResultsCount = "Selected search results count";

        /// <summary>
        /// Keeps action names apart from the labels, so they are referenced as
        /// TelemetryStringConstants.Actions members.
        /// </summary>
        public static class Actions
        {
            public const string SyncTimeline = "Sync timeline action";
        }
    }
}
