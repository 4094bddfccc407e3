namespace VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies
{
    /// <summary>
    /// The kinds of resource that an audit log entry names.
    /// </summary>
    public enum ResourceType
    {
        Server,
        Camera,
        Export,
        HotZone,
        Microphone,
        PTZPreset,
        SearchCategory,
        Speaker,
        SmartWallMonitor
    }
}
