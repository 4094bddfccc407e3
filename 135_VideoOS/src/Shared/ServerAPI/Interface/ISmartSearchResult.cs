using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Results of motion detection
    /// </summary>
    public interface ISmartSearchResult
    {
        /// <summary>
        /// Timestamp of the searched image
        /// </summary>
        DateTime ImageTime { get; set; }

        /// <summary>
        /// 	Mask (one bit per pixel) specifying which pixels have exceeded its threshold 
        /// (and optionally also denoised, i.e.isolated objects filtered out)
        /// </summary>
		IImageMask MotionMask { get; set; }

        /// <summary>
        /// Motion histograms for areas defined by ISmartSearchServer.StartSmartSearch call.
        /// </summary>
        IMotionAreaInfos MotionAreas { get; set; }
    }
}
