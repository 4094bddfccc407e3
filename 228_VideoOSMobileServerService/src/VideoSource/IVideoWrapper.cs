using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Common video wrapper interface
    /// </summary>
    internal interface IVideoWrapper
    {
        /// <summary>
        /// Main video source
        /// </summary>
        VideoOS.Platform.Data.VideoSource VideoSource { get; }
        /// <summary>
        /// Get data at a specified time
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        IEnumerable<VideoData> Get(DateTime dateTime);

        /// <summary>
        /// Get data at or before the specified time
        /// </summary>
        /// <param name="dateTime">Time to check for data</param>
        /// <returns></returns>
		IEnumerable<VideoData> GetAtOrBefore(DateTime dateTime);
        /// <summary>
        /// Get nearest data to the specified time
        /// </summary>
        /// <param name="dateTime">Time to check for data</param>
        /// <returns></returns>
		IEnumerable<VideoData> GetNearest(DateTime dateTime);
        /// <summary>
        /// Get next data after the specified time
        /// </summary>
        /// <param name="dateTime">Time to check for data</param>
        /// <returns></returns>
		IEnumerable<VideoData> GetNext(DateTime dateTime);
        /// <summary>
        /// Get data before the specified time
        /// </summary>
        /// <param name="dateTime">Time to check for data</param>
        /// <returns></returns>
		IEnumerable<VideoData> GetPrevious(DateTime dateTime);
        /// <summary>
        /// Get video data from the beginning of the video
        /// </summary>
        /// <returns>Data at the beginning of the video</returns>
        IEnumerable<VideoData> GetBegin();
        /// <summary>
        /// Get recent video data
        /// </summary>
        /// <returns>Data at the end of the video</returns>
		IEnumerable<VideoData> GetEnd();
        /// <summary>
        /// Get video data before the current timestamp
        /// </summary>
        /// <returns>Returns one video data instance before the current one. If there is no data to return an empty list, if there is no current frame, then end of the video is returned.</returns>
        IEnumerable<VideoData> GetPrevious();
        /// <summary>
        /// Gets video data after the current timestamp.
        /// </summary>
        /// <returns>
        /// Returns one video data instance after the current one. If there is no data to return an empty list, if there is no current frame, then start of the video is returned.
        /// </returns>
		IEnumerable<VideoData> GetNext();
        /// <summary>
        /// Gets all video data from the sequence before the one that was already returned.
        /// </summary>
        /// <returns>
        /// The entire sequence. If there is no data to return an empty list, if there is no current frame, then start of the video is returned.
        /// </returns>
		IEnumerable<VideoData> GetPreviousSequence();
        /// <summary>
        /// Gets all video data from the sequence after the one that was already returned.
        /// </summary>
        /// <returns>
        /// The entire sequence. If there is no data to return an empty list, if there is no current frame, then end of the video is returned.
        /// </returns>
		IEnumerable<VideoData> GetNextSequence();
    }
}
