namespace VideoOS.Management.Client
{
    /// <summary>
    /// A set of RecordingStoragePermissions.
    /// </summary>
    public sealed partial class RecordingStoragePermissionSet : PermissionSetBase
    {
    }
}
