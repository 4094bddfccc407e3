#region using statements

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>IAsynMode specifies the interface for an asynchronous mode of operation.
    /// This mode will have the low level communication protocol built in (such as HTTP, H264-wrapper, ASF) so that the client
    /// only need to invoke general methods when using it. The client supports waiting for responses with a timeout for all methods,
    /// if a response is needed in a specified amount of time. Further there are callback support where parameter "onResponse"
    /// holds the function that need to be invoked when the result becomes available.
    /// The asynchronous communication model is non blocking for the API, which require that a call back method is specified for
    /// processing the result.
    /// The order of results MUST have the same order as the calls from this API.
    /// IMPORTANT: All methods below that take parameters as inputs, must have their parameters validated to make sure they are
    /// not null and they must validate that it is called in state "Disconnected". This validation is NOT included below for
    /// simplicity.
    /// CAUTION: The callee must make sure that the input parameters are not used after the function call returns. If the input
    /// parameters are used in an asynchronous call, they should be copied first. This is especially true for input arrays
    /// and for the Connect(string) member functions.</summary>
    public interface IAsyncMode
    {
        #region Methods

        /// <summary> Connect is always the first function to call, when a connection to a server is needed, with or without user login.
        /// Connect should automatically negotiates a lower protocol version if the provided one is not supported, down to lowest
        /// protocol version that supports all interface version needed, as specified by the providerd interface version in the
        /// parameter settings. </summary>
        /// <param name="connectParams"> Reference to connect parameters. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        ///  The result object that will contain relevant result values for Connect when the result becomes available.
        /// </returns>
        IAsyncResult Connect(ConnectParams connectParams = null, OnResponse onResponse = null);

        /// <summary>
        /// Method to login to a server.
        /// </summary>
        /// <param name="username"> username to login with.</param>
        /// <param name="password"> password to login with.</param>
        /// <param name="loginParams"> Reference to login settings. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns> The result object that will contain relevant result values for LogIn when the result becomes available.</returns>
        IAsyncResult LogIn(string username, string password, LoginParams loginParams = null, OnResponse onResponse = null);

        /// <summary>
        /// Method to ask for a video stream. 
        /// </summary>
        /// <param name="tVideoParams">Reference to VideoParams with e.g. which stream to return.</param>
        /// <param name="playbackParams">Reference to PlaybackParams with e.g. when the playback should start.</param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        /// The result object that have two IProgress members that may be useful to get when a stream becomes available.
        /// Also the video ID is needed as input when a video packet is created (see MessageCreator.CreateVideoPacket(...)).
        /// </returns>
        IAsyncResult RequestStream(VideoParams tVideoParams, PlaybackParams playbackParams = null, OnResponse onResponse = null);

        /// <summary>
        /// Method to ask to upload a video feed. Note that login and push video are in same request.
        /// </summary>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        /// The result object that may be waited on to be sure that camera stream has been opened and upload can start.
        /// </returns>
        IAsyncResult RequestUploadStream(OnResponse onResponse = null);

        /// <summary>
        /// Method to get a list of items.
        /// </summary>
        /// <param name="itemId">The item to get sub items from.</param>
        /// <param name="onResponse">Method that will be called when the result is available.</param>
        /// <returns>An IAsyncResult that can be used to get the result when it is available.</returns>
        IAsyncResult GetSubItems(Guid itemId, OnResponse onResponse = null);

        /// <summary>
        /// Gets every item, as opposed to GetSubItems, which takes a parent item id.
        /// </summary>
        IAsyncResult GetAllItems(OnResponse onResponse = null);

        /// <summary> 
        /// LiveMessage is a "ping" request, for making sure the connection is still open.
        /// It may also contain server generated events, which mabe of interrest to the mobile device, to reduce polls.
        /// </summary>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        ///  The result object that will contain relevant result values for LiveMessage when the result becomes available.
        /// </returns>
        IAsyncResult LiveMessage(OnResponse onResponse = null);

        /// <summary> GetRecordingTime is used ofor same knowledge of when recordds are present in the VMS.
        /// It fetched the first recordings found after a given time or eariler than a given time (hour, day, month, year ...).
        /// </summary>
        /// <param name="playbackParams"> Playback related parameters to use as a reference point. </param>
        /// <param name="sequenceParams"> Sequence related paraneteres to describe the time interval. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns>
        ///  The result object that will contain relevant result values for GetRecordingTime when the result becomes available.
        /// </returns>
        IAsyncResult GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, OnResponse onResponse = null);

        #endregion
    }
}
