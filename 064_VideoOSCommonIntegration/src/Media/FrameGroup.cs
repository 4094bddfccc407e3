using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// A frame group.
    /// </summary>
    public class FrameGroup : List<GenericFrame>, IFrameGroup
    {
        /// <summary>
        /// Initializes a new <see cref="FrameGroup"/> containing the specified first frame.
        /// </summary>
        /// <param name="firstFrame">First frame.</param>
        public FrameGroup(GenericFrame firstFrame) : base()
        {
            // A group always starts with one frame, so BeginTimestamp and EndTimestamp have
            // something to index until frames are removed.
            Add(firstFrame);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the frame count in the group.
        /// </summary>
        /// <value>The frame count.</value>
        public int FrameCount { get { return Count; } }

        /// <inheritdoc />
        /// <summary>
        /// Gets the frame at the specified 0-based index.
        /// </summary>
        /// <param name="index">Index of the frame.</param>
        public IFrame GetFrame(int index)
        {
            return this[index];
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the timestamp of the first frame.
        /// </summary>
        public DateTime BeginTimestamp
        {
            get
            {
                return this[0].Timestamp;
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the timestamp of the last frame.
        /// </summary>
        public DateTime EndTimestamp
        {
            get
            {
                return this[Count - 1].Timestamp;
            }
        }

        /// <summary>
        /// If the underlying IFrameGroup is a group of Frames that are reference counted, you can call this method
        /// from Onvif plugin when you can decrement for all frames at once.
        /// </summary>
        public void DecrementReferenceCountAllFrames()
        {
            // Assumes every frame in the group shares the first frame's ParentGop; one bulk
            // decrement by Count replaces a decrement per frame, and a null ParentGop throws.
            this[0].ParentGop.DecrementReferenceCount(Count);
        }
    }
}
