namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A device read from an exported database or bank folder instead of a server.
    /// </summary>
    internal interface IDeviceInFile
    {
        string DatabasePath { get; set; }
        string ArchivePath { get; set; }
        string CameraPath { get; set; }
        string HostName { get; }
    }
}
