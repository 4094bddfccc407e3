using System;
using VideoOS.Platform.DriverFramework.Data;

namespace VideoOS.Platform.DriverFramework.Managers
{
    /// <summary>
    ///     This class can be overridden by a driver implementation to handle data streams.
    /// </summary>
    public abstract class BaseStreamSession
    {
        /// <summary>
        /// Gets the next frame in the stream with a maximum time to return message. The return value indicates if there were a message within the timeout or not. 
        /// Implementations must always return true until timeout elapse, in which case false can be returned.
        /// </summary>
        /// <returns>true if a message is returned in backwards compatible way, if the implementation uses the future out parameters, this design decision can be viewed as obsolete.</returns>
        /// <param name="timeout">The timeout</param>
        /// <param name="header">The header of the video data packet.</param>
        /// <param name="data">The actual video data packet bytes.</param>
        public abstract bool GetLiveFrame(TimeSpan timeout, out BaseDataHeader header, out byte[] data);

        /// <summary>
        /// Does nothing by default. Override it to release stream resources.
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
