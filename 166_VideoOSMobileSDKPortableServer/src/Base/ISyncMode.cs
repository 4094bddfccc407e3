using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Mode
    /// </summary>
    public interface ISyncMode
    {
        /// <summary>
        /// Connect to the server
        /// </summary>
        bool Connect(TimeSpan timeout, ConnectParams connectParams);

        /// <summary>
        /// Log in to the server with the given credentials
        /// </summary>
        bool LogIn(string username, string password, TimeSpan timeout, LoginParams loginParams);

        /// <summary>
        /// Request a pull video stream from the server. Will connect to a separate socket on mode channel server port.
        /// </summary>
        Video.Video RequestStream(VideoParams videoParams, TimeSpan timeout, PlaybackParams playbackParams = null);

        /// <summary>
        /// Request a push upload media stream to the server. Will connect to a separate socket on mode channel server port.
        /// </summary>
        PushVideo RequestUploadStream(TimeSpan timeout);

        /// <summary>
        /// Retrieve sub item of the requested item
        /// </summary>
        GetSubItemsResponse GetSubItems(Guid itemId, TimeSpan timeout);

        /// <summary>
        /// Retrieve all enabled Views and Cameras that the user has permissions to
        /// </summary>
        GetAllItemsResponse GetAllItems(TimeSpan timeout);

        /// <summary>
        /// Retrieves the start and end times of a camera's recorded video
        /// </summary>
        GetRecordingTimeResponse GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, TimeSpan timeout);

        /// <summary>
        /// Send a live message from one client to other clients connected to this server. Not connected clients will get the message when the next log in
        /// </summary>
        LiveMessageResponse LiveMessage(TimeSpan timeout);
    }
}
