using VideoOS.IM.Plugin.WPFControls.Properties;

namespace VideoOS.IM.Plugin.WPFControls
{
    /// <summary>
    /// For componenty safety the static resources are in a class and not in a Resources dictionary contained in the dll or in a separate xaml file.
    /// </summary>
    internal static class GlobalResources
    {

        /// <summary>
        /// Each property reads the Resources entry on every access, with nothing cached here, so
        /// the value follows whatever culture Resources resolves at that moment. Each name matches
        /// its Resources entry one to one.
        /// </summary>
        public static string Incident_call_item_template            { get { return Resources.Incident_call_item_template; } }
        public static string Incident_call_noitems_template         { get { return Resources.Incident_call_noitems_template; } }
        public static string Incident_camera_item_template          { get { return Resources.Incident_camera_item_template; } }
        public static string Incident_camera_noitems_template       { get { return Resources.Incident_camera_noitems_template; } }
        public static string Incident_comment_item_template         { get { return Resources.Incident_comment_item_template; } }
        public static string Incident_comment_noitems_template      { get { return Resources.Incident_comment_noitems_template; } }
        public static string Incident_activitylog_item_template     { get { return Resources.Incident_activitylog_item_template; } }
        public static string Incident_activitylog_noitems_template  { get { return Resources.Incident_activitylog_noitems_template; } }

        public static string IncidentDetail_Report                  { get { return Resources.IncidentDetail_Report; } }
    }

}
