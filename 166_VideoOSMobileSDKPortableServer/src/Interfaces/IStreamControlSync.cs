using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IStreamControlSync<T> where T : StreamParams
    {
        /// <summary>
        /// Command for changing video stream.
        /// </summary>
        /// <param name="streamParams">Stream parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ChangeStream(T streamParams, TimeSpan timeout);
    }
}
