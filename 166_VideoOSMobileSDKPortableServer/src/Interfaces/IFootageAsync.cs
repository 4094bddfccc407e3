using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows asynchronous access to footage and upload of information
    /// </summary>
    public interface IFootageAsync
    {
        /// <summary>
        /// Footage upload data
        /// </summary>
        /// <param name="fileName">Name of file to upload</param>
        /// <param name="fileSize">Size of the file</param>
        /// <param name="footageName">Name for the footage in ServerCommandService</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async request identifier - Streaming reference</returns>
        IAsyncResult RequestFootageUploadStream(String fileName, long fileSize, String footageName = "",
            OnResponse<RequestFootageStreamResponse> onSuccess = null,
            OnResponse<RequestFootageStreamResponse> onFail = null);
    }
}
