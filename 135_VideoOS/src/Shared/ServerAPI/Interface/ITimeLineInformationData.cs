using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Time line information for a single continuous piece of recording media.
    /// </summary>
    public interface ITimeLineInformationData
    {
        /// <summary>
        /// Device id
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary>
        /// Time line information type (ie gap, motion, etc..)
        /// </summary>
        Guid Type { get; set; }

        /// <summary>
        /// Begin time of the continuous piece of recorded media.
        /// </summary>
        DateTime BeginTime { get; set; }

        /// <summary>
        /// The increment interval to move forward through the time line.
        /// </summary>
        ITimeDuration Interval { get; set; }

        /// <summary>
        /// Total number of steps that can be taken in the timeline.
        /// If Count is 10, then the time line is valid from either (1) Count + 1 increments times the Interval after BeginTime,
        /// or (2) Count - 1 increments times the Interval before BeginTime.
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// The encoded string containing information of activity of this timeline type.
        /// Each character in the string represents the activity level before incrementing the timeline.
        /// The value ranges from 0 (no activity) to 9 (most activity).
        /// The meaning of the data is relative only within the same type of time line.
        /// The length of this string should be (Count * 2) - 1.
        /// </summary>
        string Data { get; set; }
    }
}
