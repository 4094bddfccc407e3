using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Video-base channel interface.
    /// Encapsulation various Video related logic of the Meta Channel.
    /// </summary>
    public interface IVideoChannel : IDataChannel, IDisposable
    {
        /// <summary>
        /// Initial video request parameters.
        /// </summary>
        VideoParams VideoParams { get; set; }

        /// <summary>
        /// User Name associated with the Video channel.
        /// </summary>
        string UserName { get; set; }
        /// <summary>
        /// Process new video parameters.
        /// Validate, close old, create, inititlize, and start new Video channel.
        /// </summary>
        /// <param name="videoParams">New video parameters.</param>
        void ProcessNewVideoParams(VideoParams videoParams);

        /// <summary>
        /// Return user connection info.
        /// </summary>
        /// <returns>The user connection info.</returns>
        UserConnection GetUserConnection();
    }
}
