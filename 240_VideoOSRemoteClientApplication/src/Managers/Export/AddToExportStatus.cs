namespace VideoOS.RemoteClient.Application.Managers.Export
{
    /// <summary>
    /// The result of adding items to the export list (<see cref="AddToExportResult"/>).
    /// </summary>
    public enum AddToExportStatus
    {
        PermissionDenied,
        Success,
        AlreadyAdded
    }
}
