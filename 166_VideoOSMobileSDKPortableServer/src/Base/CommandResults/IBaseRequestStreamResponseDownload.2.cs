using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Shared download response shape; T narrows StreamParams, as VideoParams does in
    /// IRequestStreamResponseDownload.
    /// </summary>
    public interface IBaseRequestStreamResponseDownload<T> where T : StreamParams
    {
        /// <summary>
        /// The stream parameters
        /// </summary>
        T StreamParams { get; }

        /// <summary>
        /// Source width of image
        /// </summary>
        int SourceWidth { get; }

        /// <summary>
        /// Source height of image
        /// </summary>
        int SourceHeight { get; }
    }
}
