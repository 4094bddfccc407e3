namespace VideoOS.Management.Client
{
    /// <summary>
    /// Permission set for archive storage.
    /// </summary>
    public sealed class ArchiveStoragePermissionSet : PermissionSetBase
    {
    }
}
