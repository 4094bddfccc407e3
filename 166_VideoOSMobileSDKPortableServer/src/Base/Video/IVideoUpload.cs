/*
 * Internal contract for upload video objects, set up from the upload response.
 */
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Interface for VideoUpload
    /// </summary>
    internal interface IVideoUpload
    {
        void Initialize(RequestStreamResponseUpload response);
    }
}
