using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Upload counterpart of IBaseStream, taking the upload variant of the response.
    /// </summary>
    internal interface IVideoUpload
    {
        /// <summary>
        /// Initialize stream run within this specific task
        /// </summary>
        /// <param name="response">Response from RequestStream</param>
        void Initialize(RequestStreamResponseUpload response);
    }
}
