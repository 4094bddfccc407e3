using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Represents a group of related frames.
    /// </summary>
    public interface IFrameGroup
    {
        /// <summary>
        /// Number of frames in the group; valid GetFrame indexes run from 0 to FrameCount - 1.
        /// </summary>
        int FrameCount { get; }

        /// <returns>IFrame</returns>
        IFrame GetFrame(int index);

        /// <summary>
        /// The requested begin time for the frame group.
        /// </summary>
        DateTime BeginTimestamp { get; }

        /// <summary>
        /// The requested end time for the frame group.
        /// </summary>
        DateTime EndTimestamp { get; }
    }
}
