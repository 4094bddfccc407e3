using System;
using System.Threading.Tasks;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Generic task-based stream change. The type constraint ties each implementation to one stream
    /// parameter type, so a video channel accepts only VideoParams. The timeout bounds the wait for
    /// the server's reply.
    /// </summary>
    public interface IStreamControlAwait<T> where T : StreamParams
    {
        /// <summary>
        /// Command for changing stream.
        /// </summary>
        /// <param name="streamParams">Stream parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        Task<BaseCommandResponse> ChangeStreamAsync(T streamParams, TimeSpan timeout);
    }
}
