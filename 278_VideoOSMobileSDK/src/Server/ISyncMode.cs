using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Sync message handling for general mode commands. Once you create an authentication
    /// app-level connection you MUST call the ISyncMode.LogIn or IAsyncMode.LogIn to
    /// send the username and password to the server for authentication.
    /// </summary>
    public interface ISyncMode
    {
        /// <summary>
        /// Login must be called before any other messages are allowed. This method logs in with the username
        /// and password specified.
        /// </summary>
        /// <param name="username">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>If Login was successful.</returns>
        bool LogIn(string username, string password, TimeSpan timeout);

        /// <summary>
        /// Request a "live" video stream from the camera given in the video parameters.
        /// </summary>
        /// <param name="tVideoParams">Video parameters.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Video stream that is returned successfully or null if it is not.</returns>
        Video RequestStream(VideoChannel.VideoParams tVideoParams, TimeSpan timeout);

        /// <summary>
        /// Request a stream for pushing over the pipe.
        /// </summary>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>PushVideo or null if it is not successful.</returns>
        PushVideo RequestUploadStream(TimeSpan timeout);

        /// <summary>
        /// Used to receive a thunbnail at a point in time. You must specify a timestamp an appropriate
        /// camera.
        /// </summary>
        /// <param name="tVideoParams">Video parameters.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Thumbnail or null if not successful.</returns>
        GetThumbnailResponse GetThumbnail(VideoChannel.VideoParams tVideoParams, TimeSpan timeout);

        /// <summary>
        /// To navigate the tree, this returns all children of itemId where itemId is a group ID.
        /// </summary>
        /// <param name="itemId">Item in tree.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Sub items or null if unsuccessful.</returns>
        GetSubItemsResponse GetSubItems(Guid itemId, TimeSpan timeout);

        /// <summary>
        /// This operation returns the server status. Useful as a connection keep-alive.
        /// </summary>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Returns the server status.</returns>
        GetServerStatusResponse GetServerStatus(TimeSpan timeout);

        /// <summary>
        /// Ask for new messages from other devices or the server.
        /// </summary>
        /// <param name="timeout">How long operation has to go</param>
        /// <returns>Was it successful.</returns>
        bool LiveMessage(TimeSpan timeout);
    }
}
