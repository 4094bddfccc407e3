namespace VideoOS.Platform.Util
{
    /// <summary>
    /// The permissions on an item that <see cref="SecurityAccess.CheckPermission(Item, PermissionType)"/> checks.
    /// </summary>
    public enum PermissionType
    {
        DeviceRecordedGetSequences,
        DeviceRecordedSmartSearch
    }
}
