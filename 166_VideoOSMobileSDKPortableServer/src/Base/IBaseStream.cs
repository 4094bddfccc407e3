using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Download streams set up this way; uploads use IVideoUpload with the upload response.
    /// </summary>
    internal interface IBaseStream
    {
        /// <summary>
        /// Initialize stream run within this specific task
        /// </summary>
        /// <param name="response">Response from RequestStream</param>
        void Initialize(RequestStreamResponse response);
    }
}
