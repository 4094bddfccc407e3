namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Whether a comment view model (UI.Comments and UI.Export.Formats) shows the project's comment or a device's.
    /// </summary>
    public enum CommentViewModelType
    {
        DeviceComment,
        ProjectComment
    }
}
