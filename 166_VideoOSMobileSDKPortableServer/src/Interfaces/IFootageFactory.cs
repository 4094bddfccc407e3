using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.File;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Interface for footage factory
    /// </summary>
    public interface IFootageFactory
    {
        /// <summary>
        /// Create upload 
        /// </summary>
        /// <param name="response"><see cref="IStreamConsumerFactory"/></param>
        /// <returns>Upload data</returns>
        UploadData CreateUploadData(RequestFootageStreamResponse response);
    }
}
