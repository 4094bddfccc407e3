using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows synchronous access to footage
    /// </summary>
    public interface IFootageSync
    {
        /// <summary>
        /// Footage upload data
        /// </summary>
        /// <param name="fileName">Name of file to upload</param>
        /// <param name="fileSize">Size of the file</param>
        /// <param name="footageName">Name for the footage in ServerCommandService</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing unique identifier for upload and streaming endpoint</returns>
        RequestFootageStreamResponse RequestFootageUploadStream(String fileName, long fileSize, String footageName, TimeSpan timeout);
    }
}
