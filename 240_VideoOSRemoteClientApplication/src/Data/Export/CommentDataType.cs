namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Specifies whether the comment is a Project or Device Comment.
    /// </summary>
    public enum CommentDataType
    {
        /// <summary>
        /// Project Comment.
        /// </summary>
        ProjectComment = 0,
        /// <summary>
        /// Device Comment.
        /// </summary>
        DeviceComment = 1
    }
}
