using System;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// Interface of channels which support video channel
    /// </summary>
    interface IVideoChannels
    {
        /// <summary>
        /// Does channle support video with @param:videoId
        /// </summary>
        /// <typeparam name="T">Video channel</typeparam>
        /// <param name="videoId">Video id</param>
        /// <param name="callback">OnSupported callback</param>
        /// <returns>Error code</returns>
        ErrorCodes DoesSupport<T>(Guid videoId, OnSupported<T> callback) where T : class;
    }
}
