namespace VideoOS.RemoteClient.Application.UI.Comments
{
    /// <summary>
    /// Whether a comment belongs to the whole project or to one device.
    /// </summary>
    public enum CommentViewModelType
    {
        ProjectComment,
        DeviceComment
    }
}
