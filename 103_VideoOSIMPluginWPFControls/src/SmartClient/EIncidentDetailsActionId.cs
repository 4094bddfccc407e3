/*
 * Action identifiers for the incident details view: main-level save, report, close and video, plus
 * comment, camera and action operations.
 */
namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    public enum EIncidentDetailsActionId
    {
        Main_Save,
        Main_Report,
        Main_Close,
        Main_Video,
        Incident_Comment_ViewEdit,
        Incident_Comment_Copy_NOTUSING,
        Incident_Comment_Remove,
        Incident_Camera_Add,
        Incident_Camera_MoveUp,
        Incident_Camera_MoveDown,
        Incident_Camera_Remove_NOTUSING,
        Incident_Actions_View,
        Incident_Actions_Add
    }
}
