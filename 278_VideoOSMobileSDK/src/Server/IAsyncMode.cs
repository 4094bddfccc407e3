namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync mode commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncMode
    {
        /// <summary>
        /// Use with ISyncMode.LogIn
        /// </summary>
        System.IAsyncResult LogIn(string username, string password);

        /// <summary>
        /// Use with ISyncMode.RequestStream
        /// </summary>
        System.IAsyncResult RequestStream(VideoChannel.VideoParams tVideoParams);

        /// <summary>
        /// Use with ISyncMode.RequestUploadStream
        /// </summary>
        System.IAsyncResult RequestUploadStream();

        /// <summary>
        /// Use with ISyncMode.GetThumbnail
        /// </summary>
        System.IAsyncResult GetThumbnail(VideoChannel.VideoParams tVideoParams);

        /// <summary>
        /// Use with ISyncMode.GetSubItems
        /// </summary>
        System.IAsyncResult GetSubItems(System.Guid itemId);

        /// <summary>
        /// Use with ISyncMode.GetServerStatus
        /// </summary>
        System.IAsyncResult GetServerStatus();

        /// <summary>
        /// Use with ISyncMode.LiveMessage
        /// </summary>
        System.IAsyncResult LiveMessage();
    }
}
