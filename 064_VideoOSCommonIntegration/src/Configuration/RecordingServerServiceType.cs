namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// The kind of a service of a recording server.
    /// </summary>
    public enum RecordingServerServiceType
    {
        RecordingServer = 0,
        Main = RecordingServer,
        Standby = 1,
        FailoverServer = 2,
        RecordingServerSecureWCF = 3
    }
}
