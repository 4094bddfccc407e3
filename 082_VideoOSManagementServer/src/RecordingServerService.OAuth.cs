namespace VideoOS.Management.Server
{
    /// <summary>
    /// All services on recording server.
    /// </summary>
    internal class RecordingServerServiceOAuth : RecordingServerService
    {
    }
}
