namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    /// <summary>
    /// Type of AlarmStatusItem
    /// </summary>
    public enum AlarmStatusType
    {
        ///<summary> When camera is snoozed, all alarms triggered by this camera will be temporarily excluded </summary>
        CameraSnooze = 1,
        ///<summary> When server is snoozed, all alarms triggered by cameras attached to this server will be temporarily excluded </summary>
        ServerSnooze = 2,
        ///<summary> When camera is disabled, all alarms triggered by this camera will be permanently excluded </summary>
        CameraDisable = 3,
        ///<summary> When server is disabled, all alarms triggered by cameras attached to this server will be permanently excluded </summary>
        ServerDisable = 4,
        ///<summary> When server connection is disabled, all alarms triggered by cameras attached to this server will be permanently excluded </summary>
        ServerConnectionDisable = 5,
        ///<summary> When alarm is enabled, then alarm will not be permanently excluded </summary>
        AlarmEnable = 6
    }
}
