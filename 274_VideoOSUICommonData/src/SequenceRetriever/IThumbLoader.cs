using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Thumb Loader.
    /// </summary>
    public interface IThumbLoader
    {
        /// <summary>
        /// Reset the loader.
        /// </summary>
        void Reset();

        /// <summary>
        /// Get a Thumb for a certain request time.
        /// </summary>
        /// <param name="cameraId"></param>
        /// <param name="requestTime"></param>
        /// <returns></returns>
        ThumbData GetThumb(Guid cameraId, DateTime requestTime);

        /// <summary>
        /// Close the thumb loader.
        /// </summary>
        void Close();
    }
}
