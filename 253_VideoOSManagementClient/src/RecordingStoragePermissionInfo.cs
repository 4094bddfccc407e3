namespace VideoOS.Management.Client
{
    /// <summary>
    /// Provides access to security information on a specific object instance.
    /// </summary>
    public class RecordingStoragePermissionInfo : PermissionInfo
    {
    }
}
