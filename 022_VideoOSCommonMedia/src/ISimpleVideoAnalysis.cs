using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// This class contains helper functions to analysis a byte array containing only a jpeg to find
    /// resolutions without decoding the whole image
    /// </summary>
    public interface ISimpleVideoAnalysis : IDisposable
    {
        /// <summary>
        /// Converts a JPEG keyframe into info about the persisted video data.
        /// </summary>
        /// <param name="keyframe">A JPEG which represents a keyframe.</param>
        /// <returns>Information about the displayed video</returns>
        VideoFrameInfo FindVideoFrameInfo(global::VideoOS.Common.Integration.Media.IFrame keyframe);

        /// <summary>
        ///  Converts a JPEG keyframe into the dimension of the persisted video data.
        /// </summary>
        /// <param name="keyframe">A JPEG which represents a keyframe.</param>
        VideoSize FindVideoSize(global::VideoOS.Common.Integration.Media.IFrame keyframe);
    }
}
