namespace VideoOS.Management.Client
{
    /// <summary>
    /// Grant specific permission on RecordingStorage.
    /// </summary>
    public sealed class RecordingStoragePermission
    {
    }
}
